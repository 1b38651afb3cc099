/*
 * Hosts a more-games list on its own page. Start logs a Flurry event and creates the list from the
 * application's prefab. Each navigation to the page turns on its custom loading once the list
 * exists, and leaving the page turns it off. Escape goes back through the navigation controller
 * when the application allows it.
 */
using NGUI.Scripts.Internal;
using UnityEngine;
using Application = Assets.FenvilorLib.Unity3D.Application.EntryPointBase;
using Assets.FenvilorLib.Unity3D.NGUI.MoreGames;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Analytics;

namespace phonics.Scripts.Pages
{
    public class MoreGamesPage : PageBase
    {
        //*****************~~~~System fields~~~~*****************
        private UIMoreGames _uiMoreGames;
        
        //*****************~~~~Methods~~~~*****************
        protected override void Start()
        {
            base.Start();
            // Runs once per page object, not per navigation.
            FlurryAgent.Instance.logEvent("Start More Games page");
            // Create more games
            _uiMoreGames = NGUITools.AddChild(
                gameObject,
                Application.Current.MoreGamesPrefab).GetComponent<UIMoreGames>();
            // Custom loading is turned on here because OnNavigatedTo skips it while the list does
            // not exist yet.
            _uiMoreGames.Init(true);
            _uiMoreGames.EnableForCustomLoading();
        }

        protected override void Update()
        {
            // Going back shows the loading page and passes no argument.
            if ((Input.GetKeyDown(KeyCode.Escape)) &&
                Application.Current.BackNavigationByEscape)
                Application.NavigationController.GoBack(
                    null,
                    Application.LoadPage.LoadingPage);
        }


        #region overrides
        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            // The null check covers a navigation that happens before Start has created the list.
            if (_uiMoreGames != null)
                _uiMoreGames.EnableForCustomLoading();
        }
        #endregion

        #region overrides
        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            // Clear permanent listeners
            _uiMoreGames.DisableForCustomLoading();
        }
        #endregion
    }
}
