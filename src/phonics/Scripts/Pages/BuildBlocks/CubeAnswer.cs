/*
 * Drives one draggable answer cube that shows a letter texture. Awake records where the view sits,
 * and Hide and MoveToStartAnimation return it there. SetLetter loads the texture and records it in
 * a static pool shared by every cube, so that UnloadTexture can release them all in one call.
 * Dragging works as Hook, then repeated MoveTo calls, and ContainPoint does the hit test that
 * decides whether a tap grabs this cube.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using static Assets.FenvilorLib.Unity3D.Application.EntryPointBase;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.BuildBlocks
{
    public class CubeAnswer : MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances, so releasing textures is a class-wide step rather than a
        /// per-cube one.
        /// </summary>
        private static readonly List<Texture2D> LoadedTexturesPool = new List<Texture2D>();
        public UITexture View;
        public Vector2 StartPosition;
        public string Letter;
        public string Name;
        public BoxCollider BoxCollider;
        private Transform _localTransform;
        private Storyboard _answerAnimation;
        private Vector2 _hookPosition;
        public int Depth { set { View.depth = value; View.CreatePanel(); } }

        private void Awake()
        {
            _localTransform = View.transform;
            // Replaces any value set in the inspector with the view's actual local position at
            // load time.
            StartPosition = _localTransform.localPosition;
        }
        public void Hide()
        {
            _localTransform.localPosition = StartPosition;
            View.gameObject.SetActive(false);
        }
        public static void UnloadTexture()
        {
            if(LoadedTexturesPool != null)
            {
                foreach(var texture in LoadedTexturesPool)
                {
                    ResourcesLoader.Unload<Texture2D>(texture);
                }

                LoadedTexturesPool.Clear();
            }
        }
        public void SetLetter(string letter, string sufix, string nameFormat, string folderForegrounds) {
            View.gameObject.SetActive(true);
            Letter = letter;
            // For example, the format "{0}_{1}" with letter "a" and sufix "x" gives Name "a_x",
            // and the path becomes the folder followed by "a_x".
            Name = string.Format(nameFormat, letter, sufix);
            string path = folderForegrounds + Name;

            var texture = ResourcesLoader.Load<Texture2D>(path);
            View.mainTexture = texture;

            // Cubes can load the same texture, so the check keeps each texture in the pool once
            // and UnloadTexture releases it once.
            if (!LoadedTexturesPool.Contains(texture))
            {
                LoadedTexturesPool.Add(texture);
            }
        }
        public void MoveToStartAnimation(bool needRotate, Action callback)
        {
            // Only one storyboard runs per cube, so a new return animation starts from wherever
            // the previous one left the cube.
            if (_answerAnimation != null)
            {
                Destroy(_answerAnimation);
            }
            _answerAnimation = gameObject.AddComponent<Storyboard>();
            var moveToStart = new Vector2Animation
            {
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(700),
                From = _localTransform.localPosition,
                To = StartPosition
            };

            moveToStart.Tick += (position) => { _localTransform.localPosition = (Vector2)position; };

            var animRotating = new Vector2Animation
            {
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(700),
                From = _localTransform.eulerAngles,
                To = new Vector2(360, 360)
            };

            animRotating.Tick += (angles) => { _localTransform.eulerAngles = (Vector2)angles; };
            _answerAnimation.Children.Add(moveToStart);
            // The rotation tween is built every time, but it is played only when asked for.
            if(needRotate)
                _answerAnimation.Children.Add(animRotating);
            _answerAnimation.Begin();
            _answerAnimation.Completed += (sender, args) => { if (callback != null) callback.Invoke(); };

            Application.AppMediaPlayer.PlaySoundEffect("first_letter_sound/first_letter_sound_item_fall_CORRECTED2", false);

        }
        public bool ContainPoint(Vector3 tapPosition)
        {
            // Converts screen coordinates through the NGUI camera so they can be compared with the
            // collider's world-space bounds.
            var position = UICamera.mainCamera.ScreenToWorldPoint(tapPosition);
            return BoxCollider.bounds.Contains(position);
        }
        public void MoveTo(Vector2 delta)
        {
            // The delta is measured from the position captured by Hook, not added up over calls.
            // For example, hooked at (10,20) with delta (5,-5), the cube moves to (15,15).
            _localTransform.localPosition = _hookPosition + delta;
        }
        public void Hook()
        {
            _hookPosition = _localTransform.localPosition;
        }

    }
}
