using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Pages
{
    /// <summary>
    /// A button: raises <see cref="Click"/> on NGUI's click on its object (which needs a collider). Works
    /// when added at run time too; a disabled button does not click.
    /// </summary>
    public class UIButtonSimple : MonoBehaviour
    {
        #region Events

        /// <summary>Raised on a click; the sender is this button.</summary>
        public event EventHandler Click;

        #endregion

        #region NGUI messages

        /// <summary>NGUI's click message.</summary>
        private void OnClick()
        {
            if (!enabled)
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
