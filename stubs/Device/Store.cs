// Stand-in for the app store's billing: nothing is ever bought unless a test says so.
using System.Collections.Generic;
using UnityEngine;

namespace Device
{
    /// <summary>
    /// Stand-in for the app store's billing: always unpaid. Not FenvilorLib and not Unity API.
    /// </summary>
    public static class Store
    {
        #region Fields
        private static readonly HashSet<string> _purchased = new HashSet<string>();
        #endregion

        #region Billing
        /// <summary>
        /// False unless a test called <see cref="SetPurchasedForTest"/> for <paramref name="productId"/>.
        /// </summary>
        public static bool IsPurchased(string productId)
        {
            return _purchased.Contains(productId);
        }

        /// <summary>
        /// Prints "native purchase ID"; the purchase never goes through.
        /// </summary>
        public static void Purchase(string productId)
        {
            EngineStub.Print("native purchase " + productId);
        }

        /// <summary>
        /// Marks <paramref name="productId"/> as bought or not, for tests only.
        /// </summary>
        public static void SetPurchasedForTest(string productId, bool purchased)
        {
            if (purchased)
            {
                _purchased.Add(productId);
            }
            else
            {
                _purchased.Remove(productId);
            }
        }
        #endregion
    }
}
