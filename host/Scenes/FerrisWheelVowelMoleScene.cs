using System;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages;
using phonics.Scripts.Pages.FerrisWheel;
using phonics.Scripts.Pages.IdentifyVowel;
using phonics.Scripts.Pages.WackMole;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The Ferris wheel (cabins hung on mounts around the wheel, letter balloons), identify vowel
    /// (the water gun under a row of ducks, the score display) and whack-a-mole (moles, the lamps
    /// timer, the word labels).
    /// </summary>
    public class FerrisWheelVowelMoleScene : PageScene
    {
        /// <summary>Radius of the wheel, in screen pixels.</summary>
        private const float WheelRadius = 120f;
        private const int CabinCount = 4;
        private const int MoleCount = 6;
        private const int LampCount = 20;

        public override void Configure(SceneBuilder scene)
        {
            scene.Set("FerrisWheelPage.Cabins", CabinCount);
            scene.Set("Cabin.BoxCollider", SceneBuilder.Self);
            scene.Set("Cabin.Mount", (Func<GameObject, object>)Mount);

            scene.Set("WaterGun.MinXPosition", -300f);
            scene.Set("WaterGun.MaxXPosition", 300f);
            scene.Set("WaterGun.BoxCollider", SceneBuilder.Self);
            scene.Set("DuckSet.DuckSpacing", 100f);
            scene.Prefab("DuckPrefab", typeof(UILabel), typeof(Duck));
            scene.Set("Duck.LetterLabel", SceneBuilder.Self);

            scene.Extra("Mole", typeof(UILabel));
            scene.Set("Mole.Label", SceneBuilder.Self);
            scene.Set("Mole.BoxCollider", SceneBuilder.Self);
            // A mole's light is named after it; a lamp is its own light, so only lit lamps show.
            scene.Set("Mole.Light", (Func<GameObject, object>)(mole => scene.NewChild(mole, mole.name + "Light", true).AddComponent<UISprite>()));
            scene.Extra("Lamp", typeof(UISprite));
            scene.Set("Lamp.Light", SceneBuilder.Self);
        }

        /// <summary>
        /// Cabin i hangs under the wheel, on the circle where the wheel turned by i steps brings
        /// it to the bottom.
        /// </summary>
        private static object Mount(GameObject cabin)
        {
            var wheel = cabin.transform.parent.GetComponent<FerrisWheelPage>().Wheel;
            var mount = new GameObject("Mount");
            mount.transform.parent = wheel.transform;
            var angle = SceneBuilder.ItemIndex(cabin.name) * 2f * Mathf.PI / CabinCount;
            mount.transform.localPosition = new Vector3(-WheelRadius * Mathf.Sin(angle), -WheelRadius * Mathf.Cos(angle), 0f);
            return mount;
        }

        public override void Wire(SceneBuilder scene, PageBase page)
        {
            var ferrisWheel = page as FerrisWheelPage;
            if (ferrisWheel != null)
            {
                ferrisWheel.Wheel.transform.localPosition = new Vector3(0f, 150f, 0f);
            }
            var identifyVowel = page as IdentifyVowelPage;
            if (identifyVowel != null)
            {
                // The gun and the ducks share the layout's units, so their X can be compared.
                var layout = identifyVowel.GameLayout.transform;
                layout.localPosition = new Vector3(0f, 50f, 0f);
                identifyVowel.DuckSet.transform.parent = layout;
                identifyVowel.DuckSet.transform.localPosition = new Vector3(0f, 100f, -1f);
                identifyVowel.WaterGun.transform.parent = layout;
                identifyVowel.WaterGun.transform.localPosition = new Vector3(0f, -60f, -1f);
                // The hint hand shows only while it plays.
                identifyVowel.WaterGun.HintHand.gameObject.SetActive(false);
            }
            var wackMole = page as WackMolePage;
            if (wackMole != null)
            {
                // The moles and the lamps are lists the code starts empty, so the scene fills them here.
                for (var i = 0; i < MoleCount; i++)
                {
                    wackMole.Moles.Add(scene.NewItem<Mole>(page.gameObject, "Moles" + i, 1, mole =>
                    {
                        mole.MinYPosition = -40f;
                        mole.MaxYPosition = 40f;
                    }));
                }
                for (var i = 0; i < LampCount; i++)
                {
                    var index = i;
                    wackMole.Timer.Lamps.Add(scene.NewItem<Lamp>(wackMole.Timer.gameObject, "Lamps" + i, 2, lamp => lamp.Index = index));
                }
            }
        }
    }
}
