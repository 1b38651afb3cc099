using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages;
using phonics.Scripts.Pages.Bowling;
using phonics.Scripts.Pages.MakeWords;
using phonics.Scripts.Pages.PopLetterBubbles;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Pop letter bubbles (bubble factory, bottle, bubble prefab), make words (piece prefab,
    /// places, curtain, hands) and bowling (balls, cards, answers, target positions).
    /// </summary>
    public class BubblesWordsBowlingScene : PageScene
    {
        public override void Configure(SceneBuilder scene)
        {
            scene.Set("Bottle.DurationSec", 20f);
            scene.Set("BubbleFactory.MinYSpeed", 170);
            scene.Set("BubbleFactory.MaxYSpeed", 220);
            scene.Set("BubbleFactory.correctRateDEBUG", 4);
            scene.Set("BubbleFactory.BubbleSize", 1f);
            scene.Set("Bubble.BubbleLayout", SceneBuilder.Self);
            scene.Prefab("BubblePrefab", typeof(Bubble));
            scene.Extra("ButtonPause", typeof(UIImageButtonSimple));

            scene.Prefab("PiecePrefab", typeof(Piece), typeof(PieceName));
            scene.Set("Curtan.OpenedYPosition", 500f);

            scene.Set("BowlingPage.BallStartPosition", new Vector2(0f, -250f));
            scene.Set("BowlingPage.CurrentCard", (Func<GameObject, object>)(go => null));
            scene.Set("Ball.RootLayout", (Func<GameObject, object>)(go => go));
            scene.Set("Ball.ScaleCoeff", 0.5f);
            scene.Set("BallTargetPosition.BoxCollider", SceneBuilder.Self);
            scene.Set("BallTargetPosition.Answer", (Func<GameObject, object>)(go => null));
            // Cards lie in a stack, the last on top: its task comes first.
            scene.Set("Card.Depth", (Func<GameObject, object>)(go => SceneBuilder.ItemIndex(go.name)));
        }

        public override void Wire(SceneBuilder scene, PageBase page)
        {
            var bubbles = page as PopLetterBubblesPage;
            if (bubbles != null)
            {
                Centre(bubbles.BubbleFactory.gameObject);
                Centre(bubbles.BubbleFactory.BubblesLayout);
                var bubble = bubbles.BubbleFactory.BubblePrefab.GetComponent<Bubble>();
                Flatten(bubble.gameObject);
                bubble.CircleCollider2D.enabled = false;
                bubble.CircleCollider2D = bubble.EventListener.gameObject.AddComponent<CircleCollider2D>();
                bubble.CircleCollider2D.radius = 20f;
            }
            var words = page as MakeWordsPage;
            if (words != null)
            {
                foreach (var layout in new[] { words.GameLayout.gameObject, words.PiecesLayout, words.PlacesLayout })
                {
                    Centre(layout);
                    // A layout only holds the pieces and places: it takes no touches.
                    layout.GetComponent<Collider>().enabled = false;
                }
                Flatten(words.PiecePrefab);
                words.PiecePrefab.AddComponent<BoxCollider>().size = new Vector3(60f, 60f, 1f);
                // The hint hand shows over the Next button without catching its taps.
                words.NextButtonHandHint.GetComponent<Collider>().enabled = false;
            }
            var bowling = page as BowlingPage;
            if (bowling != null)
            {
                // The page's lists start empty in code; the scene fills them.
                bowling.Answers.AddRange(Items<Answer>(scene, page, "Answers", 3));
                bowling.TargetPositions.AddRange(Items<BallTargetPosition>(scene, page, "TargetPositions", 3));
                bowling.AllCards.AddRange(Items<Card>(scene, page, "AllCards", 6));
                bowling.BallsFromBox.AddRange(Items<Ball>(scene, page, "BallsFromBox", 4));
                bowling.BallsColors.AddRange(Enumerable.Range(0, 5).Select(i => new Color(i / 4f, 0.5f, 1f - i / 4f)));
                // Three lanes: each answer window stands above the end of its lane.
                for (var i = 0; i < bowling.TargetPositions.Count; i++)
                {
                    bowling.TargetPositions[i].Answer = bowling.Answers[i];
                    // On the camera's plane (z 0), where the page's bounds tests look for a tap.
                    bowling.TargetPositions[i].transform.localPosition = new Vector3(300f * (i - 1), 150f, 0f);
                    bowling.Answers[i].transform.localPosition = new Vector3(300f * (i - 1), 250f, 0f);
                    Flatten(bowling.Answers[i].gameObject);
                }
                var cards = bowling.CardsBoxCollider.transform;
                cards.localPosition = new Vector3(cards.localPosition.x, cards.localPosition.y, 0f);
                foreach (var ball in bowling.BallsFromBox.Concat(new[] { bowling.CurrentBall }))
                {
                    Flatten(ball.gameObject);
                }
                foreach (var card in bowling.AllCards)
                {
                    Flatten(card.gameObject);
                }
            }
        }

        /// <summary>List items made as the scene builder makes them: NAME0, NAME1...</summary>
        private static IEnumerable<T> Items<T>(SceneBuilder scene, PageBase page, string name, int count) where T : Component
        {
            return Enumerable.Range(0, count).Select(i => scene.NewItem<T>(page.gameObject, name + i, 1)).ToList();
        }

        /// <summary>Puts the object at its page's centre, in front of the page.</summary>
        private static void Centre(GameObject go)
        {
            go.transform.localPosition = new Vector3(0f, 0f, -1f);
        }

        /// <summary>
        /// Gathers a prefab's parts on its own spot, as the artist laid them out, so that a tap on
        /// the prefab reaches it; only its own collider (if any) takes taps.
        /// </summary>
        private static void Flatten(GameObject root)
        {
            foreach (Transform child in root.transform)
            {
                child.localPosition = new Vector3(0f, 0f, -1f);
                foreach (var collider in child.GetComponents<BoxCollider>())
                {
                    collider.enabled = false;
                }
            }
        }
    }

    /// <summary>A letter piece is named after its letter ("Piecec"), as its place is ("Placec").</summary>
    public class PieceName : MonoBehaviour
    {
        private void Start()
        {
            name = "Piece" + GetComponentInChildren<UILabel>().text;
        }
    }
}
