using System.Collections.Generic;
using System.IO;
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

        private readonly Dictionary<string, AssetBundle> _loadedBundles = new Dictionary<string, AssetBundle>();

        #endregion

        #region Public methods

        /// <summary>
        /// Loads each bundle of the list that is not loaded yet from the streaming assets folder. A null list
        /// loads nothing; a bundle that cannot be loaded stays unloaded (the engine logs the error).
        /// </summary>
        public void LoadBundles(List<string> bundles)
        {
            if (bundles == null)
            {
                return;
            }
            foreach (var bundle in bundles)
            {
                if (_loadedBundles.ContainsKey(bundle))
                {
                    continue;
                }
                var assetBundle = AssetBundle.LoadFromFile(Path.Combine(UnityEngine.Application.streamingAssetsPath, bundle));
                if (assetBundle == null)
                {
                    continue;
                }
                _loadedBundles.Add(bundle, assetBundle);
                Debug.Log("load bundle " + bundle);
            }
        }

        /// <summary>
        /// Unloads a loaded bundle; a bundle that is not loaded is ignored.
        /// </summary>
        public void UnloadBundle(string bundle)
        {
            AssetBundle assetBundle;
            if (_loadedBundles.TryGetValue(bundle, out assetBundle))
            {
                _loadedBundles.Remove(bundle);
                assetBundle.Unload(false);
                Debug.Log("unload bundle " + bundle);
            }
        }

        #endregion
    }
}
