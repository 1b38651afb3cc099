using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Boomlagoon.JSON;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using phonics.Scripts;
using phonics.Scripts.Pages;
using phonics.Scripts.Pages.Rewards;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The rewards pages (decorating the float, the parade), the select page's My Floats button,
    /// and the streaming-assets loader with a bundle rule for every page.
    /// </summary>
    public class RewardsScene : PageScene
    {
        /// <summary>Bundle every page needs.</summary>
        public const string SharedBundle = "ui";

        public override void Configure(SceneBuilder scene)
        {
            // The scene loads from the streaming assets: the entry point starts the loader below.
            scene.Set("Application.LoadType", EntryPointBase.ResourcesLoadType.StreamingAssets);
            scene.Set("DecoratingPlatformPage.ParadePage", typeof(PlatformParadePage));
            scene.Set("MyFloatsMenu.ParadePage", typeof(PlatformParadePage));
            scene.Set("MyFloatsMenu._floatButtons", 3);
            scene.Extra("_currentPlatform", typeof(UITexture), typeof(PolygonCollider2D));
            scene.Extra("_selectionPanel", typeof(UISprite));
            scene.Extra("ParadeButton", typeof(UIButtonSimple));
            scene.Prefab("DecorationPrefab", typeof(UISprite), typeof(BoxCollider));
            var data = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "RewardsData.json"));
            foreach (var platform in JSONArray.Parse(data))
            {
                var name = platform.Obj["name"].Str;
                scene.Register("Images/Rewards/Platforms/" + name + "/decorations/" + name + " Atlas", typeof(UIAtlas));
            }
        }

        public override void Wire(SceneBuilder scene, PageBase page)
        {
            var decorating = page as DecoratingPlatformPage;
            if (decorating != null)
            {
                // The float above the centre, the stickers' panel in a strip along the bottom.
                Place(scene, ((Component)Field(page, "_currentPlatform")).gameObject, 512f, 480f);
                var panel = (GameObject)Field(page, "_selectionPanel");
                Place(scene, panel, 512f, 80f);
                panel.GetComponent<UISprite>().width = 1000;
                panel.GetComponent<UISprite>().height = 120;
                decorating.DecorationPrefab.GetComponent<BoxCollider>().size = new Vector3(30f, 30f, 1f);
                SceneBuilder.OnClick(decorating.NextButton, () => EntryPointBase.NavigationController.GoBack());
            }
            var select = page as SelectGamePage;
            if (select != null)
            {
                // Up in the corner, clear of the strip of game buttons that scrolls over the bottom row.
                Place(scene, select.MyFloatsButton, 990f, 740f);
                // Closed until the My Floats button opens it.
                select.MyFloatsMenu.gameObject.SetActive(false);
            }
            var parade = page as PlatformParadePage;
            if (parade != null)
            {
                // The stickers ride on the float.
                parade.DecorationsContainer.transform.parent = parade.PlatformWidget.transform;
                parade.DecorationsContainer.transform.localPosition = Vector3.zero;
                // The fireworks start off: the parade turns one on at its end.
                foreach (var firework in parade.Fireworks)
                {
                    firework.enableEmission = false;
                }
            }
            if (page is StartMenuPage)
            {
                // Beside the entry point (made once, when the pages exist); the entry point starts
                // it when it loads from the streaming assets.
                var loader = scene.Application.gameObject.AddComponent<StreamingAssetsLoader>();
                loader.Rules = scene.Pages.Select(p => new LoadingRules { Page = p, Bundles = Bundles(p) }).ToList();
            }
        }

        /// <summary>
        /// The shared bundle, the page's own, and the menus' or the rewards' bundle that their
        /// pages share.
        /// </summary>
        private static List<string> Bundles(PageBase page)
        {
            var bundles = new List<string> { SharedBundle, page.GetType().Name };
            if (page is StartMenuPage || page is SelectGamePage)
            {
                bundles.Add("menus");
            }
            if (page is DecoratingPlatformPage || page is PlatformParadePage)
            {
                bundles.Add("rewards");
            }
            return bundles;
        }

        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
        }

        private static void Place(SceneBuilder scene, GameObject go, float x, float y)
        {
            var world = scene.Camera.ScreenToWorldPoint(new Vector3(x, y, 0f));
            go.transform.position = new Vector3(world.x, world.y, go.transform.position.z);
        }
    }
}
