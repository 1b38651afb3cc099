using System;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using phonics.Scripts.Pages;
using phonics.Scripts.Pages.BuildBlocks;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Learn sounds and build letter blocks: the entry point's two letter cubes (their table,
    /// faces, stand and camera under the root layout the page shows), the cube's touch region,
    /// balloons, lamps and the prefab of a set of four stickers.
    /// </summary>
    public class LetterCubeScene : PageScene
    {
        /// <summary>Side of the cube's touch region, in screen pixels: clear of the buttons on the grid's lower rows.</summary>
        private const float RegionSize = 300f;

        /// <summary>Where a sticker set rests, below the cube, in screen pixels from the centre.</summary>
        private const float StickersY = -250f;
        private const float StickerSpacing = 150f;

        /// <summary>The faces in the order a swipe to the left brings them; face N shows picture N of the letter.</summary>
        private static readonly string[] FaceOrder = { "NearFace", "RightFace", "FarFace", "LeftFace" };

        /// <summary>Inspector value of a field left empty.</summary>
        private static readonly Func<GameObject, object> None = go => null;

        public override void Configure(SceneBuilder scene)
        {
            scene.Set("CubeFace.Sufix", (Func<GameObject, object>)(go => (Array.IndexOf(FaceOrder, go.name) + 1).ToString()));
            scene.Set("LearnSoundsPage.Baloons", 26);
            scene.Set("LampsManager.Lamps", 26);
            scene.Set("AnswersManager.NextSetOffset", new Vector2(1100f, 0f));
            // The sets shown and the sticker held are the page's state while it plays: empty in the scene.
            scene.Set("AnswersManager.CurrentAnswers", None);
            scene.Set("AnswersManager.NextAnswers", None);
            scene.Set("BuildLetterBlocksPage.ActivAnswer", None);
            scene.Prefab("AnswersSetPrefab", typeof(AnswersSet));
            scene.Extra("CubeAnswer", typeof(NGUI.Scripts.UI.UITexture));
            scene.Set("CubeAnswer.View", SceneBuilder.Self);
            scene.Set("CubeAnswer.BoxCollider", SceneBuilder.Self);
        }

        public override void Wire(SceneBuilder scene, PageBase page)
        {
            var learn = page as LearnSoundsPage;
            if (learn != null)
            {
                BuildCube(scene.Application.CubeForActivity1);
                CentreRegion(learn.CubeTouchRegion);
                NoCollider(learn.HintHandNext, learn.CubeHandHint);
            }
            var build = page as BuildLetterBlocksPage;
            if (build != null)
            {
                BuildCube(scene.Application.CubeForActivity2);
                CentreRegion(build.CubeTouchRegion);
                NoCollider(build.NextButtonHandHint, build.TurnCubeHandHint, build.DragStickerHandHint);
                var manager = build.AnswersManager;
                manager.transform.localPosition = Vector3.zero;
                manager.AnswerContainer.transform.localPosition = Vector3.zero;
                var answers = manager.AnswersSetPrefab.GetComponent<AnswersSet>().Answers;
                for (var i = 0; i < answers.Count; i++)
                {
                    answers[i].transform.localPosition = new Vector3((i - (answers.Count - 1) * 0.5f) * StickerSpacing, StickersY, -1f);
                }
            }
        }

        /// <summary>
        /// Puts the table, stand and camera under the root layout, the faces on the table, and
        /// hides the layout until the page shows it. The table rests where the cube's dip starts
        /// and ends: at the position of the cube's parent.
        /// </summary>
        private static void BuildCube(Cube3D cube)
        {
            var layout = cube.RootLayout.transform;
            cube.Table.transform.parent = layout;
            cube.Stand.parent = layout;
            cube.Camera.transform.parent = layout;
            foreach (var face in new[] { cube.NearFace, cube.LeftFace, cube.FarFace, cube.RightFace })
            {
                face.transform.parent = cube.Table.transform;
            }
            cube.Table.transform.position = cube.transform.parent.position;
            cube.RootLayout.SetActive(false);
        }

        /// <summary>A hand hint is only drawn: it takes no taps from the buttons it points at.</summary>
        private static void NoCollider(params Component[] hints)
        {
            foreach (var hint in hints)
            {
                UnityEngine.Object.DestroyImmediate(hint.GetComponent<Collider>());
            }
        }

        /// <summary>The cube's touch region: a square over the screen's centre, clear of the buttons.</summary>
        private static void CentreRegion(BoxCollider2D region)
        {
            region.transform.localPosition = new Vector3(0f, 0f, 1f);
            region.size = new Vector2(RegionSize, RegionSize);
        }
    }
}
