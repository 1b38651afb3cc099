/*
 * Sets up the entry point, the start menu and the select page. Configure runs before the scene is
 * built: it sets the start page and inspector values, adds extra components and registers two
 * popup prefabs. Wire then runs for each page. On the start menu it builds the play button, the
 * volume slider and the debug corner, and hooks the More Games button. On the select page it hooks
 * the Home and My Floats buttons and adds one game button per activity page, in StripPages order.
 * Each game button looks up its target page in scene.Pages, so every type in StripPages needs a
 * built page.
 */
using System;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Popup;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages;
using phonics.Scripts.Pages.SelectGame;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The entry point, the start menu (play button, volume slider, debug corner, promo popups)
    /// and the select page (its strip of game buttons, the float menu).
    /// </summary>
    public class StartScene : PageScene
    {
        /// <summary>Activity pages in the order of the select page's strip.</summary>
        private static readonly Type[] StripPages =
        {
            typeof(LearnSoundsPage), typeof(BuildLetterBlocksPage), typeof(PopLetterBubblesPage), typeof(MakeWordsPage),
            typeof(BowlingPage), typeof(FerrisWheelPage), typeof(IdentifyVowelPage), typeof(WackMolePage)
        };

        /// <summary>Pages whose buttons stay enabled in the lite version.</summary>
        private static readonly Type[] LitePages = { typeof(LearnSoundsPage), typeof(BuildLetterBlocksPage) };

        public override void Configure(SceneBuilder scene)
        {
            scene.Set("Application.StartPage", typeof(StartMenuPage));
            scene.Set("Application.ShowExternalLinks", true);
            scene.Set("Application.BuildName", "");
            scene.Set("StartMenuPage.BackgroundPath", "Images/StartMenu/Background");
            scene.Set("SelectPlatformMenu._platformButtons", 3);
            // The platform id is the item's index plus one, so the first button's id is "1", the
            // second "2" and so on.
            scene.Set("SelectPlatfromButton._platformId", (Func<GameObject, object>)(go => (SceneBuilder.ItemIndex(go.name) + 1).ToString()));
            scene.Extra("GameButton", typeof(UITexture), typeof(Animator));
            scene.Extra("Checkmark", typeof(Animator), typeof(AudioSource));
            scene.Extra("SelectPlatfromButton", typeof(UITexture));
            scene.Register("Images/NextStep/Prefab NextStep PopUp", typeof(SimpleImagePopUpBase));
            scene.Register("Images/FullVersion/Prefab FullVersion PopUp", typeof(SimpleImagePopUpBase));
        }

        public override void Wire(SceneBuilder scene, PageBase page)
        {
            var startMenu = page as StartMenuPage;
            if (startMenu != null)
            {
                var play = scene.NewChild(page.gameObject, "PlayButton", true);
                // The page to open is looked up among the built pages when the button is tapped,
                // not when it is made.
                play.AddComponent<UIButtonSimple>().Click += (sender, args) =>
                    EntryPointBase.NavigationController.NavitageTo(scene.Page<SelectGamePage>());
                var slider = scene.NewChild(page.gameObject, "VolumeSlider", true);
                slider.AddComponent<UISprite>().width = 200;
                slider.GetComponent<BoxCollider>().size = new Vector3(200f, 30f, 1f);
                // The bar reports each change of its value to the start menu, which sets the
                // background music volume.
                slider.AddComponent<UIProgressBar>().onChange = startMenu.SetBackgroundMusicVolume;
                var corner = new GameObject("DebugCorner");
                corner.transform.parent = page.transform;
                // Twenty pixels in from the screen's lower-left corner, since screen coordinates
                // start at the bottom left.
                corner.transform.position = scene.Camera.ScreenToWorldPoint(new Vector3(20f, 20f, 0f));
                SceneBuilder.OnClick(startMenu.MoreGamesButton, () => EntryPointBase.NavigationController.NavitageTo(scene.Page<MoreGamesPage>()));
            }
            var select = page as SelectGamePage;
            if (select != null)
            {
                SceneBuilder.OnClick(select.HomeButton, () => EntryPointBase.NavigationController.GoBack());
                SceneBuilder.OnClick(select.MyFloatsButton, select.ShowMyFloatsMenu);
                foreach (var target in StripPages)
                {
                    // Each button is named after its page type, e.g. "BowlingPageButton".
                    scene.NewItem<GameButton>(select.StripGamesButtons.Strip, target.Name + "Button", 1, button =>
                    {
                        // The pulse animation is off until the page highlights the button.
                        button.GetComponent<Animator>().enabled = false;
                        // First throws if no built page has the target type.
                        button.TargetPage = scene.Pages.First(p => p.GetType() == target);
                        // In the lite version only the Learn Sounds and Build Letter Blocks
                        // buttons stay enabled.
                        button.EnableInLite = LitePages.Contains(target);
                    });
                }
            }
        }
    }
}
