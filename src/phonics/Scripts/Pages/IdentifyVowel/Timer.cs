/*
 * Drives a vertical progress bar as a round countdown. It moves Progress from MinYPosition to
 * MaxYPosition over TimeForRound seconds, using a Storyboard holding one DoubleAnimation. onFinish
 * runs when the storyboard completes. Init puts the bar back at the bottom and discards any
 * animation. StopTimer halts the animation without resetting the position.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;

namespace phonics.Scripts.Pages.IdentifyVowel
{
    public class Timer : MonoBehaviour
    {
        public float MinYPosition = -270;
        public float MaxYPosition = 270;
        public GameObject Progress;
        public int TimeForRound = 120;
        private Storyboard _timerAnimation;

        public void Init()
        {
            var p = Progress.transform.localPosition;
            p.y = MinYPosition;
            Progress.transform.localPosition = p;

            if (_timerAnimation != null)
                Destroy(_timerAnimation);
        }

        public void StarTimer(Action onFinish)
        {
            // The previous storyboard is destroyed so two animations never fight over the bar's
            // position.
            if (_timerAnimation != null)
                Destroy(_timerAnimation);

            _timerAnimation = gameObject.AddComponent<Storyboard>();

            var progressTransform = Progress.transform;
            // X is captured once, so only Y changes. Assigning a Vector2 to localPosition sets Z
            // to 0.
            var x = progressTransform.localPosition.x;
            var animation = new DoubleAnimation
                {
                    From = MinYPosition,
                    To = MaxYPosition,
                    Duration = TimeSpan.FromSeconds(TimeForRound)
                };
            animation.Tick += y =>
                {
                    progressTransform.localPosition = new Vector2(x, (float) y);
                };
            _timerAnimation.Children.Add(animation);
            _timerAnimation.Completed += (sender, args) =>
                {
                    if (onFinish != null)
                        onFinish();
                };
            _timerAnimation.Begin();
        }

        public void StopTimer()
        {
            if (_timerAnimation != null)
                _timerAnimation.Stop();
        }
    }
}
