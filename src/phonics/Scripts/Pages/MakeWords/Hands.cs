/*
 * Animates a row of clapping hands. UpHandsAnimation starts the applause sound and frame flicker
 * and raises the hands over one second, then a two-second timer calls DownHandsAnimation, which
 * lowers them and stops the flicker and sound once the move ends. The move storyboard, frame timer
 * and down timer each occupy a single slot that is destroyed and replaced on reuse, so repeated
 * calls restart rather than stack. DownAndStopAnimation skips the animation and snaps the hands to
 * the bottom.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace phonics.Scripts.Pages.MakeWords
{
    public class Hands : MonoBehaviour
    {
        public float BottomYPosition;
        public float TopYPosition;
        public List<UISprite> Views;
        private Storyboard _moveAnimation;
        private DispatcherTimer _spritesAnimation;
        private DispatcherTimer _downTimer;

        /// <summary>
        /// Frame names run from Hand_1 to Hand_3.
        /// </summary>
        private readonly int _maxSpriteIndex = 3;
        private readonly int _minSpriteIndex = 1;
        /// <summary>
        /// Per-view step direction (+1 or -1) and current frame, indexed like Views and rebuilt on
        /// each start.
        /// </summary>
        private readonly List<int> _spritesAnimationStep = new List<int>();
        private readonly List<int> _spritesAnimationIndex = new List<int>();

        public void DownAndStopAnimation()
        {
            var position = transform.localPosition;
            position.y = BottomYPosition;
            transform.localPosition = position;

            // Snapping down stops the applause sound and frames along with the move and the
            // pending 2-second timer.
            StopSpriteAnimation();
            if (_moveAnimation != null)
            {
                Destroy(_moveAnimation);
            }
            if (_downTimer != null)
            {
                Destroy(_downTimer);
            }
        }

        public void UpHandsAnimation()
        {
            StartSpriteAnimation();
            // The down timer starts only after the rise completes.
            MoveHandsAnimation(TopYPosition, StartDownTimer);
        }

        private void StartDownTimer()
        {
            if (_downTimer != null)
            {
                Destroy(_downTimer);
            }
            _downTimer = gameObject.AddComponent<DispatcherTimer>();
            _downTimer.Interval = TimeSpan.FromSeconds(2);
            _downTimer.Tick += (sender, args) =>
            {
                DownHandsAnimation();
            };
            _downTimer.Begin();
        }

        public void DownHandsAnimation()
        {
            // Cancels the pending 2 s timer, so a manual lowering is not followed by a second one.
            if (_downTimer != null)
            {
                Destroy(_downTimer);
            }
            MoveHandsAnimation(BottomYPosition, StopSpriteAnimation);
        }

        private void MoveHandsAnimation(float yPosition, Action callback)
        {
            if (_moveAnimation != null)
            {
                Destroy(_moveAnimation);
            }
            _moveAnimation = gameObject.AddComponent<Storyboard>();
            var y = transform.localPosition.y;
            var x = transform.localPosition.x;
            // A fixed one-second move whatever the distance, starting from the current y, so an
            // interrupted move continues from where it stopped.
            var animation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(1),
                From = y,
                To = yPosition
            };
            animation.Tick += (yValue) =>
            {
                transform.localPosition = new Vector2(x, (float)yValue);
            };
            _moveAnimation.Children.Add(animation);
            _moveAnimation.Completed += (sender, args) =>
            {
                if (callback != null)
                {
                    callback();
                }
            };
            _moveAnimation.Begin();
        }

        #region spriteAnimation

        private void StopSpriteAnimation()
        {
            Application.AppMediaPlayer.StopSoundEffect("make_words/make_words_applause");
            if (_spritesAnimation != null)
            {
                Destroy(_spritesAnimation);
            }
        }

        private void StartSpriteAnimation()
        {
            Application.AppMediaPlayer.PlaySoundEffect("make_words/make_words_applause", false);
            // Each view starts on a random frame from 1 to 3 (Next's upper bound is exclusive) and
            // a random direction, since rand.Next(0, 2) * 2 - 1 gives -1 or 1, so the hands do not
            // flicker in step.
            var rand = new System.Random();
            _spritesAnimationIndex.Clear();
            _spritesAnimationStep.Clear();
            for (var i = 0; i < Views.Count; i++)
            {
                _spritesAnimationIndex.Add(rand.Next(_minSpriteIndex, _maxSpriteIndex + 1));
                _spritesAnimationStep.Add(rand.Next(0, 2) * 2 - 1);
            }
            if (_spritesAnimation != null)
            {
                Destroy(_spritesAnimation);
            }
            _spritesAnimation = gameObject.AddComponent<DispatcherTimer>();
            _spritesAnimation.IsLooped = true;
            _spritesAnimation.Interval = TimeSpan.FromMilliseconds(70);
            // Every 70 ms each view shows its frame and then steps, bouncing at the ends: frame 3
            // with step +1 gives 4, so the step flips to -1 and the next frame is 2, giving 1, 2,
            // 3, 2, 1, 2 and so on.
            _spritesAnimation.Tick += (sender, args) =>
            {
                for (var k = 0; k < Views.Count; k++)
                {
                    var view = Views[k];
                    var index = _spritesAnimationIndex[k];
                    view.spriteName = "Hand_" + index;
                    index += _spritesAnimationStep[k];

                    if (index > _maxSpriteIndex)
                    {
                        _spritesAnimationStep[k] = -1;
                        index = _maxSpriteIndex + _spritesAnimationStep[k];
                    }
                    if (index < _minSpriteIndex)
                    {
                        _spritesAnimationStep[k] = 1;
                        index = _minSpriteIndex + _spritesAnimationStep[k];
                    }
                    _spritesAnimationIndex[k] = index;
                }
            };
            _spritesAnimation.Begin();
        }
        #endregion
    }
}
