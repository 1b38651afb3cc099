/*
 * Loads and unloads streaming-asset bundles as pages change, using a serialized list of rules that
 * name the bundles each page needs. Init loads the start page's bundles and hooks into the
 * curtains navigation controller. That controller's load and unload callbacks take set differences
 * between the current page's bundles and the next page's, so bundles both pages use stay loaded.
 * Every page that navigation reaches needs a rule, because each lookup uses the found rule's
 * Bundles directly.
 */
using System.Collections.Generic;
using System.Linq;
using static Assets.FenvilorLib.Unity3D.Application.EntryPointBase;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Pages.ResourcesLoader;
using UnityEngine;

namespace phonics.Scripts
{
    [System.Serializable]
   public class LoadingRules
   {
       public PageBase Page;
       public List<string> Bundles;
   }

    public class StreamingAssetsLoader : MonoBehaviour
    {
        public List<LoadingRules> Rules;
        private ResourcesLoaderStreamingAssets _loader;
        private CurtainsNavigationController _navController;
        /// <summary>
        /// Stays false while the navigation controller is null, so a later call tries the hookup
        /// again.
        /// </summary>
        private bool _navActionsSet = false;

        public void Init()
        {
            // A direct cast: any other loader type throws InvalidCastException here.
            _loader = (ResourcesLoaderStreamingAssets) Application.ResourcesLoader;
            var firstPage = Application.Current.StartPage;
            var rule = Rules.FirstOrDefault(r => r.Page == firstPage);
            _loader.LoadBundles(rule.Bundles);
            InitNavigationControllerActions();
        }

        public void InitNavigationControllerActions()
        {
            if (_navActionsSet)
            {
                return;
            }
            // A direct cast: a controller of another type throws, while a null controller passes
            // through and leaves the flag unset.
            _navController = (CurtainsNavigationController)Application.NavigationController;
            if (_navController != null)
            {
                _navController.OnLoadPage = OnPageLoad;
                _navController.OnUnloadPage = OnPageUnload;
                _navActionsSet = true;
            }
        }

        void OnPageUnload(PageBase current, PageBase next)
        {
            InitNavigationControllerActions();
            var bundles = Rules.Find(x => x.Page == current).Bundles;
            // With a null next page nothing is kept, so all of the current page's bundles are
            // unloaded.
            var bundlesForDownload = (next != null) ? Rules.Find(x => x.Page == next).Bundles : new List<string>();
            // Example: current uses A and B, next uses B and C, so only A is unloaded and B stays.
            var bundlesForUnload = bundles.Except(bundlesForDownload);
            foreach (var bundle in bundlesForUnload)
            {
                _loader.UnloadBundle(bundle);
            }
            // Runs after the bundle unloads so assets they leave unreferenced can be freed.
            Resources.UnloadUnusedAssets();
        }

        private void OnPageLoad(PageBase current, PageBase next)
        {
            InitNavigationControllerActions();
            List<string> previousBundles = Rules.Find(x => x.Page == current).Bundles;
            List<string> newBundles = (next != null) ? Rules.Find(x => x.Page == next).Bundles : new List<string>();
            // Mirrors the unload step: with the same example only C is loaded, since B is already
            // present.
            var bundlesForLoad = newBundles.Except(previousBundles).ToList();
            _loader.LoadBundles(bundlesForLoad);
        }   
    }
}
