using System;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    /// <summary>
    /// A popup with an image, a Yes button and a cross button, shown over a page and kept on the navigation
    /// stack until going back closes it. Made from a prefab that brings its image and both buttons.
    /// </summary>
    public class SimpleImagePopUpBase : PageBase
    {
        #region Fields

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
    }
}
