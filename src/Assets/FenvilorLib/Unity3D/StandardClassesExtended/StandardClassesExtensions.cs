using System.Collections.Generic;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.StandardClassesExtended
{
    /// <summary>
    /// Extension methods for lists and game objects. Randomness comes from UnityEngine.Random, so a seeded run
    /// repeats exactly.
    /// </summary>
    public static class StandardClassesExtensions
    {
        #region IList

        /// <summary>Shuffles the list in place (Fisher-Yates).</summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        /// <summary>A random item of the list, or the default value when the list is empty.</summary>
        public static T GetRandomItem<T>(this IList<T> list)
        {
            if (list.Count == 0)
                return default(T);

            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        #endregion

        #region GameObject

        /// <summary>Destroys every child of the game object (at the end of the frame, as Destroy does).</summary>
        public static void RemoveAllChild(this GameObject go)
        {
            Transform parent = go.transform;
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(parent.GetChild(i).gameObject);
            }
        }

        #endregion
    }
}
