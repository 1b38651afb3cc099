using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Pages
{
    /// <summary>
    /// A button that can be locked: raises <see cref="Click"/> on NGUI's click on its object unless it is
    /// locked or disabled.
    /// </summary>
    public class UIButtonLockable : MonoBehaviour
    {
        #region Fields

        /// <summary>While true, clicks are ignored.</summary>
        public bool IsLocked;

        #endregion

        #region Events

        /// <summary>Raised on a click; the sender is this button.</summary>
        public event EventHandler Click;

        #endregion

        #region NGUI messages

        /// <summary>NGUI's click message.</summary>
        private void OnClick()
        {
            if (!enabled || IsLocked)
            {
                return;
            }
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
