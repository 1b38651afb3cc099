using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.Bowling
{
    /// <summary>
    /// An answer window the ball can be sent to: it shows a word's picture (or the word itself)
    /// behind a shutter that rolls up to open and down to close.
    /// </summary>
    public class Answer : MonoBehaviour
    {
        #region Fields
        [SerializeField]
        private UITexture View;
        [SerializeField]
        private UILabel Label;
        /// <summary>
        /// Covers the window when closed; rolled up (y scale 0, hidden) when open.
        /// </summary>
        [SerializeField]
        private UIWidget Shutter;

        public float ShutterDurationSeconds = 0.5f;

        private Storyboard _shutterAnimation;
        private Texture2D _texture;
        #endregion

        #region Properties
        /// <summary>
        /// The word this window stands for; matched against the card.
        /// </summary>
        public string Value { get; private set; }
        #endregion

        #region Content
        /// <summary>
        /// Sets the word and loads its picture, releasing the previous one.
        /// </summary>
        public void SetValueAndPicture(string value, string texturePath)
        {
            Value = value;
            Label.text = value;
            EntryPointBase.ResourcesLoader.Unload(_texture);
            _texture = EntryPointBase.ResourcesLoader.Load<Texture2D>(texturePath);
            View.mainTexture = _texture;
        }

        /// <summary>
        /// Shows either the picture or the written word.
        /// </summary>
        public void SetContentMode(ContentMode mode)
        {
            View.gameObject.SetActive(mode == ContentMode.Pictures);
            Label.gameObject.SetActive(mode == ContentMode.Text);
        }

        /// <summary>
        /// Whether a world point lies inside the window's picture area.
        /// </summary>
        public bool ContainsPoint(Vector3 worldPoint)
        {
            // NGUI corners: bottom-left, top-left, top-right, bottom-right.
            var corners = View.worldCorners;
            return worldPoint.x >= corners[0].x && worldPoint.x <= corners[2].x &&
                   worldPoint.y >= corners[0].y && worldPoint.y <= corners[2].y;
        }
        #endregion

        #region Shutter
        /// <summary>
        /// Closes the shutter at once, cancelling a running roll.
        /// </summary>
        public void CloseShutter()
        {
            CancelAnimations();
            Shutter.gameObject.SetActive(true);
            SetShutterScale(1f);
        }

        /// <summary>
        /// Rolls the shutter down over the window; the callback runs when it is closed.
        /// </summary>
        public void AnimateShutterClosing(Action callback)
        {
            Shutter.gameObject.SetActive(true);
            AnimateShutter(1f, callback);
        }

        /// <summary>
        /// Rolls the shutter up; the callback runs when the window is open.
        /// </summary>
        public void AnimateShutterOpening(Action callback)
        {
            AnimateShutter(0f, () =>
            {
                Shutter.gameObject.SetActive(false);
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// Stops a running roll where it is; its callback does not run.
        /// </summary>
        public void CancelAnimations()
        {
            if (_shutterAnimation != null)
            {
                Destroy(_shutterAnimation);
            }
        }

        private void AnimateShutter(float targetScale, Action callback)
        {
            CancelAnimations();
            _shutterAnimation = gameObject.AddComponent<Storyboard>();
            var animation = new DoubleAnimation
            {
                From = Shutter.transform.localScale.y,
                To = targetScale,
                Duration = TimeSpan.FromSeconds(ShutterDurationSeconds)
            };
            animation.Tick += value => SetShutterScale((float)value);
            _shutterAnimation.Children.Add(animation);
            _shutterAnimation.Completed += (sender, args) =>
            {
                if (callback != null)
                {
                    callback();
                }
            };
            _shutterAnimation.Begin();
        }

        private void SetShutterScale(float y)
        {
            var scale = Shutter.transform.localScale;
            Shutter.transform.localScale = new Vector3(scale.x, y, scale.z);
        }
        #endregion
    }
}
