/*
 * Drives one mole: it rises over 500 ms to show a letter, stays up while the 1.5 s pre-down timer
 * runs, then sinks back over 500 ms. MoveUpAnimation and MoveDownAnimation both go through
 * MoveAnimation, which keeps a single Storyboard on the object. The rise's completion starts the
 * pre-down timer, and that timer's tick hides the light and sends the mole down. Game classes read
 * IsActive and Letter, and on a tap they call IsPressed and OnLampAndMoveDown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.WackMole
{
    public class Mole : MonoBehaviour
    {
        public UILabel Label;
        public BoxCollider BoxCollider;
        public UISprite Light;
        public string Letter;
        public float MinYPosition;
        public float MaxYPosition;
        public int Depth;
        public bool IsActive;
        public bool IsAnimationRun;

        private Storyboard _upDownAnimation;
        DispatcherTimer _predownTimer;

        private void Start()
        {
            IsActive = false;
            Depth = Label.depth;
            // Init only resets the position, the light and the animation, so it can run before the
            // timer below is created.
            Init();

            _predownTimer = gameObject.AddComponent<DispatcherTimer>();
            _predownTimer.Interval = TimeSpan.FromMilliseconds(1500);
            _predownTimer.Tick += (sender, args) =>
                {
                    Light.gameObject.SetActive(false);
                    MoveDownAnimation();
                    IsActive = false;
                };
        }

        public void Init()
        {
            var newPosition = transform.localPosition;
            newPosition.y = MinYPosition;
            transform.localPosition = newPosition;

            Light.gameObject.SetActive(false);

            if (_upDownAnimation != null)
            {
                Destroy(_upDownAnimation);
            }
        }

        public void MoveUpAnimation(string letter)
        {
            Light.gameObject.SetActive(false);
            Letter = letter;
            Label.text = Letter;
            // IsActive is set at once, so games treat the mole as up while it is still rising. It
            // turns false when the pre-down timer fires, while IsAnimationRun stays true until the
            // sinking finishes.
            IsActive = true;
            IsAnimationRun = true;
            MoveAnimation(MaxYPosition, () =>
                {
                    _predownTimer.Begin();
                    Application.AppMediaPlayer.PlaySoundEffect("find_the_middle_letters/mole_up", false);
                });
        }

        public void MoveDownAnimation()
        {
            MoveAnimation(MinYPosition, () =>
                {
                    IsActive = false;
                    IsAnimationRun = false;
                });
        }

        /// <summary>
        /// Shows the correct or incorrect light and plays the smack sound, but does not sink the
        /// mole itself. If the pre-down timer is running, restarting it keeps the mole up for a
        /// full 1.5 s from the tap. During the rise, the rise's completion starts the timer as
        /// usual.
        /// </summary>
        public void OnLampAndMoveDown(bool isCorrect)
        {
            Light.gameObject.SetActive(true);
            Light.spriteName = isCorrect ? "Light_Correct" : "Light_Incorrect";
            Application.AppMediaPlayer.PlaySoundEffect("find_the_middle_letters/mole_smack", false);

            if (_predownTimer.IsEnabled)
            {
                _predownTimer.Stop();
                _predownTimer.Begin();
            }
        }

        private void MoveAnimation(float targetY, Action callback)
        {
            // Destroying the previous Storyboard first keeps two animations from writing the
            // position at once. The new one starts from the current height, so a mole sent down
            // mid-rise sinks from where it is.
            if (_upDownAnimation != null)
            {
                Destroy(_upDownAnimation);
            }

            _upDownAnimation = gameObject.AddComponent<Storyboard>();

            var originX = transform.localPosition.x;
            var originY = transform.localPosition.y;
            var animY = new DoubleAnimation
                {
                    From = originY,
                    To = targetY,
                    Duration = TimeSpan.FromMilliseconds(500)
                };
            animY.Tick += (y) => { transform.localPosition = new Vector2(originX, (float) y); };

            _upDownAnimation.Children.Add(animY);
            _upDownAnimation.Completed += (sender, args) =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                };
            _upDownAnimation.Begin();
        }

        /// <summary>
        /// Returns true as soon as one world position lies inside the collider's world-space
        /// axis-aligned bounds; an empty sequence gives false.
        /// </summary>
        public bool IsPressed(IEnumerable<Vector3> worldPositions)
        {
            var bounds = BoxCollider.bounds;

            var positions = worldPositions.ToList();
            for (int i = 0; i < positions.Count; i++)
            {
                if (bounds.Contains(positions[i]))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
