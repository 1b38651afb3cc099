using System.Collections.Generic;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Pages.ResourcesLoader
{
    /// <summary>
    /// Resources loader for asset bundles kept in the streaming assets: pages load the bundles they need and
    /// unload the ones they no longer need. Loading and unloading are logged ("load bundle X",
    /// "unload bundle X"); the assets themselves still come from the Resources folders.
    /// </summary>
    public class ResourcesLoaderStreamingAssets : ResourcesLoaderBase
    {
        #region Fields

        private readonly List<string> _loadedBundles = new List<string>();

        #endregion

        #region Public methods

        /// <summary>
        /// Loads each bundle of the list that is not loaded yet. A null list loads nothing.
        /// </summary>
        public void LoadBundles(List<string> bundles)
        {
            if (bundles == null)
            {
                return;
            }
            foreach (var bundle in bundles)
            {
                if (_loadedBundles.Contains(bundle))
                {
                    continue;
                }
                _loadedBundles.Add(bundle);
                Debug.Log("load bundle " + bundle);
            }
        }

        /// <summary>
        /// Unloads a loaded bundle; a bundle that is not loaded is ignored.
        /// </summary>
        public void UnloadBundle(string bundle)
        {
            if (_loadedBundles.Remove(bundle))
            {
                Debug.Log("unload bundle " + bundle);
            }
        }

        #endregion
    }
}
