/*
 * Slides a curtain between a closed and an open local y position, either snapped instantly by
 * Close or animated by CloseAnimation and OpenAnimation. All moves share one Storyboard slot, so a
 * new move destroys the running one. Animation time is Speed milliseconds per unit of distance,
 * and the closed flag changes only when an animated move completes.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using UnityEngine;

namespace phonics.Scripts.Pages.MakeWords
{
    public class Curtan : MonoBehaviour
    {
        public float ClosedYPosition;
        public float OpenedYPosition;
        public int Speed = 3;
        /// <summary>
        /// Keeps its previous value while an animation runs; Close sets it at once.
        /// </summary>
        private bool _isClosed;
        private Storyboard _upDownAnimation;

        public bool IsClosed()
        {
            return _isClosed;
        }

        public void Close()
        {
            var position = transform.localPosition;
            position.y = ClosedYPosition;
            transform.localPosition = position;
            _isClosed = true;
            if (_upDownAnimation != null)
            {
                Destroy(_upDownAnimation);
            }
        }

        public void CloseAnimation(Action callback)
        {
            // When already closed there is no animation and no sound, and the callback is never
            // called.
            if (IsClosed())
            {
                return;
            }
            Animate(ClosedYPosition, callback, true);
            Application.AppMediaPlayer.PlaySoundEffect("make_words/make_words_curtain_lower_CORRECTED2", false);
        }

        public void OpenAnimation(Action callback)
        {
            Application.AppMediaPlayer.PlaySoundEffect("curtain/curtain_raise_CORRECTED2", false);
            Animate(OpenedYPosition, callback, false);
        }

        private void Animate(float targetY, Action callback, bool isClosed)
        {
            if (_upDownAnimation != null)
            {
                Destroy(_upDownAnimation);
            }
            _upDownAnimation = gameObject.AddComponent<Storyboard>();
            var x = transform.localPosition.x;
            var y = transform.localPosition.y;
            // Duration scales with distance: at Speed 3, a 600-unit move takes 1800 ms, and a
            // zero-distance move takes none.
            var animation = new DoubleAnimation
            {
                From = y,
                To = targetY,
                Duration = TimeSpan.FromMilliseconds(Speed * Mathf.Abs(targetY - y))
            };
            animation.Tick += (yValue) =>
            {
                transform.localPosition = new Vector2(x, (float)yValue);
            };
            _upDownAnimation.Children.Add(animation);
            _upDownAnimation.Completed += (sender, args) =>
            {
                _isClosed = isClosed;
                if (callback != null)
                {
                    callback();
                }
            };
            _upDownAnimation.Begin();
        }
    }
}
