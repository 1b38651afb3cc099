using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Modulario
{
    /// <summary>
    /// Tells the module host which asset bundles an exercise needs before it starts.
    /// </summary>
    public abstract class ModuleStarterBase : ScriptableObject
    {
        #region Public methods

        /// <summary>
        /// The bundles the exercise needs; null when it needs none.
        /// </summary>
        public abstract List<string> GetModuleAssetBundles(string appName, string exerciseName, JSONObject parameters);

        #endregion
    }
}
