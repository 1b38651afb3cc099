using System;
using Assets.FenvilorLib.Unity3D.Animations;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.IdentifyVowel
{
    /// <summary>
    /// A duck of the shooting row carrying one letter; once hit it falls back and stays down.
    /// </summary>
    public class Duck : MonoBehaviour
    {
        #region Fields
        [SerializeField]
        private UILabel LetterLabel;

        public float FallDurationSeconds = 0.4f;

        private string _letter;
        private Storyboard _fallAnimation;
        #endregion

        #region Properties
        /// <summary>
        /// The letter on the duck, one character long.
        /// </summary>
        public string Letter
        {
            get { return _letter; }
            set
            {
                _letter = value;
                LetterLabel.text = value;
            }
        }

        /// <summary>
        /// True from the moment the duck starts to fall, so it cannot be hit twice.
        /// </summary>
        public bool IsDown { get; private set; }
        #endregion

        #region Public
        /// <summary>
        /// Plays the hit sound and folds the duck down; it is hidden when down and the callback
        /// (may be null) runs then.
        /// </summary>
        public void FallAnimation(Action onComplete)
        {
            IsDown = true;
            Application.AppMediaPlayer.PlaySoundEffect(SoundName.DuckHitEffect, false);

            if (_fallAnimation != null)
            {
                Destroy(_fallAnimation);
            }
            _fallAnimation = gameObject.AddComponent<Storyboard>();
            var animation = new DoubleAnimation
            {
                From = transform.localScale.y,
                To = 0f,
                Duration = TimeSpan.FromSeconds(FallDurationSeconds)
            };
            animation.Tick += value =>
            {
                var scale = transform.localScale;
                transform.localScale = new Vector3(scale.x, (float)value, scale.z);
            };
            _fallAnimation.Children.Add(animation);
            _fallAnimation.Completed += (sender, args) =>
            {
                gameObject.SetActive(false);
                if (onComplete != null)
                {
                    onComplete();
                }
            };
            _fallAnimation.Begin();
        }
        #endregion
    }
}
