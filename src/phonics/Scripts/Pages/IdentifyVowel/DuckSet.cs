using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace phonics.Scripts.Pages.IdentifyVowel
{
    /// <summary>
    /// The row of ducks: a new row slides in from the left, a finished one slides out to the
    /// right. Ducks are spaced evenly around the set's centre, so their local X can be compared
    /// with the water gun's.
    /// </summary>
    public class DuckSet : MonoBehaviour
    {
        #region Fields
        public Duck DuckPrefab;
        public float DuckSpacing = 200f;
        /// <summary>
        /// How far beside the centre a row starts when sliding in and ends when sliding out.
        /// </summary>
        public float SlideDistance = 1600f;
        public float SlideDurationSeconds = 1.5f;

        /// <summary>
        /// The ducks of the current row, left to right.
        /// </summary>
        public List<Duck> Ducks = new List<Duck>();

        private readonly List<float> _duckXPositions = new List<float>();
        private Storyboard _slideAnimation;
        #endregion

        #region Public
        /// <summary>
        /// Replaces the row with one duck per letter and slides it in; onShown (may be null) runs
        /// once the ducks stand in place.
        /// </summary>
        public void AddDucks(List<char> letters, Action onShown)
        {
            Clear();
            for (var i = 0; i < letters.Count; i++)
            {
                var duck = NGUITools.AddChild(gameObject, DuckPrefab.gameObject).GetComponent<Duck>();
                duck.name = "Duck" + i;
                duck.Letter = letters[i].ToString();
                duck.gameObject.SetActive(true);
                _duckXPositions.Add((i - (letters.Count - 1) * 0.5f) * DuckSpacing);
                Ducks.Add(duck);
            }
            Slide(-SlideDistance, 0f, onShown);
        }

        /// <summary>
        /// Slides the row out to the right and removes it; onComplete (may be null) runs then.
        /// </summary>
        public void GoAwayDucks(Action onComplete)
        {
            Slide(0f, SlideDistance, () =>
            {
                Clear();
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }

        /// <summary>
        /// Stops a running slide where it is; its callback does not run.
        /// </summary>
        public void Stop()
        {
            if (_slideAnimation != null)
            {
                Destroy(_slideAnimation);
                _slideAnimation = null;
                Application.AppMediaPlayer.StopSoundEffect(SoundName.DuckSlidingEffect);
            }
        }

        /// <summary>
        /// Stops any slide and removes every duck.
        /// </summary>
        public void Clear()
        {
            Stop();
            foreach (var duck in Ducks)
            {
                Destroy(duck.gameObject);
            }
            Ducks.Clear();
            _duckXPositions.Clear();
        }
        #endregion

        #region Private
        private void Slide(float fromOffset, float toOffset, Action onComplete)
        {
            Stop();
            PlaceDucks(fromOffset);
            Application.AppMediaPlayer.PlaySoundEffect(SoundName.DuckSlidingEffect, false);

            _slideAnimation = gameObject.AddComponent<Storyboard>();
            var animation = new DoubleAnimation
            {
                From = fromOffset,
                To = toOffset,
                Duration = TimeSpan.FromSeconds(SlideDurationSeconds)
            };
            animation.Tick += value => PlaceDucks((float)value);
            _slideAnimation.Children.Add(animation);
            _slideAnimation.Completed += (sender, args) =>
            {
                Destroy(_slideAnimation);
                _slideAnimation = null;
                Application.AppMediaPlayer.StopSoundEffect(SoundName.DuckSlidingEffect);
                if (onComplete != null)
                {
                    onComplete();
                }
            };
            _slideAnimation.Begin();
        }

        private void PlaceDucks(float offset)
        {
            for (var i = 0; i < Ducks.Count; i++)
            {
                Ducks[i].transform.localPosition = new Vector3(_duckXPositions[i] + offset, 0f, 0f);
            }
        }
        #endregion
    }
}
