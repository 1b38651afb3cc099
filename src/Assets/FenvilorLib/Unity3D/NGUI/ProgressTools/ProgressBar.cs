using System;
using System.Collections.Generic;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.ProgressTools
{
    /// <summary>
    /// A row of stars showing progress: <see cref="ItemsCount"/> stars, of which the share given to
    /// <see cref="FillProgress"/> are full. Newly filled stars can pop in, which takes
    /// <see cref="StarAnimationSeconds"/>.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        #region Fields

        /// <summary>Duration of the pop of newly filled stars, in seconds.</summary>
        public const float StarAnimationSeconds = 1.28f;

        /// <summary>Distance between star centres, in local units.</summary>
        public float Spacing = 70f;

        /// <summary>Side of a star, in local units.</summary>
        public int StarSize = 60;

        /// <summary>Sprite of an empty star.</summary>
        public string EmptyStarSprite = "star_empty";

        /// <summary>Sprite of a full star.</summary>
        public string FullStarSprite = "star_full";

        private readonly List<UISprite> _stars = new List<UISprite>();
        private readonly List<UISprite> _poppingStars = new List<UISprite>();
        private int _filledCount;
        private float _popElapsed;

        #endregion

        #region Properties

        /// <summary>Number of stars.</summary>
        public int ItemsCount { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the row of <see cref="ItemsCount"/> empty stars (kept when it already has that many).
        /// </summary>
        public void DrawProgressItems()
        {
            if (_stars.Count == ItemsCount)
            {
                return;
            }
            foreach (var star in _stars)
            {
                if (star != null)
                {
                    Destroy(star.gameObject);
                }
            }
            _stars.Clear();
            _poppingStars.Clear();
            _filledCount = 0;
            for (var i = 0; i < ItemsCount; i++)
            {
                var starObject = new GameObject("Star" + i);
                starObject.transform.parent = transform;
                starObject.transform.localPosition = new Vector3((i - (ItemsCount - 1) * 0.5f) * Spacing, 0f, 0f);
                starObject.transform.localScale = Vector3.one;
                var star = starObject.AddComponent<UISprite>();
                star.spriteName = EmptyStarSprite;
                star.width = StarSize;
                star.height = StarSize;
                _stars.Add(star);
            }
        }

        /// <summary>
        /// Fills the share (0..1) of the stars; stars filled by this call pop in when animateNewStars is set.
        /// </summary>
        public void FillProgress(float percentage, bool animateNewStars)
        {
            var share = Math.Max(0f, Math.Min(1f, percentage));
            var count = (int)Math.Floor(share * _stars.Count + 0.0001f);
            for (var i = 0; i < _stars.Count; i++)
            {
                _stars[i].spriteName = i < count ? FullStarSprite : EmptyStarSprite;
                _stars[i].transform.localScale = Vector3.one;
                if (animateNewStars && i >= _filledCount && i < count)
                {
                    _poppingStars.Add(_stars[i]);
                    _popElapsed = 0f;
                }
            }
            _filledCount = count;
        }

        #endregion

        #region MonoBehaviour

        private void Update()
        {
            if (_poppingStars.Count == 0)
            {
                return;
            }
            _popElapsed += Time.deltaTime;
            var progress = Math.Min(1f, _popElapsed / StarAnimationSeconds);
            var scale = 1f + 0.5f * (float)Math.Sin(Math.PI * progress);
            foreach (var star in _poppingStars)
            {
                if (star != null)
                {
                    star.transform.localScale = new Vector3(scale, scale, 1f);
                }
            }
            if (progress >= 1f)
            {
                _poppingStars.Clear();
            }
        }

        #endregion
    }
}
