using System;
using Assets.FenvilorLib.Unity3D.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    /// <summary>
    /// A popup with an image, a Yes button and a cross button, shown over a page and kept on the navigation
    /// stack until going back closes it. Made from a prefab, or built plain (full-screen backdrop that takes
    /// the clicks, Yes button in the lower middle, cross in the top-right corner) when parts are missing.
    /// </summary>
    public class SimpleImagePopUpBase : PageBase
    {
        #region Fields

        /// <summary>Depth of the popup's backdrop; its buttons are drawn above it.</summary>
        public const int PopUpDepth = 100;

        /// <summary>The Yes button.</summary>
        public UIButtonSimple YesButton;

        /// <summary>The cross button.</summary>
        public UIButtonSimple CancelCrossButton;

        private bool _isClosed;

        #endregion

        #region Events

        /// <summary>Raised once when the popup closes.</summary>
        public event Action ClosedEvent;

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Builds the parts the prefab does not supply.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (YesButton != null && CancelCrossButton != null)
            {
                return;
            }
            Stretch.PlaceInPixels(transform, Stretch.ScreenSize * 0.5f);
            var backdrop = gameObject.GetComponent<UITexture>();
            if (backdrop == null)
            {
                backdrop = gameObject.AddComponent<UITexture>();
            }
            backdrop.width = Screen.width;
            backdrop.height = Screen.height;
            backdrop.depth = PopUpDepth;
            var backdropCollider = gameObject.AddComponent<BoxCollider>();
            backdropCollider.size = new Vector3(Screen.width, Screen.height, 0f);
            if (YesButton == null)
            {
                YesButton = CreateButton("YesButton", new Vector2(0f, -Screen.height * 0.25f), 240, 120);
            }
            if (CancelCrossButton == null)
            {
                CancelCrossButton = CreateButton("CancelCrossButton", new Vector2(Screen.width * 0.5f - 80f, Screen.height * 0.5f - 80f), 100, 100);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Raises <see cref="ClosedEvent"/> and removes the popup. The navigation controller calls it on going
        /// back; call GoBack rather than this.
        /// </summary>
        public void Close()
        {
            if (_isClosed)
            {
                return;
            }
            _isClosed = true;
            if (ClosedEvent != null)
            {
                ClosedEvent();
            }
            Destroy(gameObject);
        }

        #endregion

        #region Private methods

        private UIButtonSimple CreateButton(string buttonName, Vector2 localPosition, int width, int height)
        {
            var buttonObject = new GameObject(buttonName);
            buttonObject.transform.parent = transform;
            buttonObject.transform.localPosition = localPosition;
            buttonObject.transform.localScale = Vector3.one;
            var texture = buttonObject.AddComponent<UITexture>();
            texture.width = width;
            texture.height = height;
            texture.depth = PopUpDepth + 1;
            var buttonCollider = buttonObject.AddComponent<BoxCollider>();
            buttonCollider.size = new Vector3(width, height, 0f);
            return buttonObject.AddComponent<UIButtonSimple>();
        }

        #endregion
    }
}
