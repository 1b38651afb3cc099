// Stand-in for NGUI (UIEventListener): delegates that UICamera calls for press, click and drag on this object.
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    /// <summary>
    /// Stand-in for NGUI's event listener: <see cref="NGUI.Scripts.UI.UICamera"/> calls these delegates (public
    /// fields, so a harness may call them too) with this listener's own GameObject.
    /// </summary>
    public class UIEventListener : MonoBehaviour
    {
        #region Delegates
        /// <summary>
        /// A handler given the object.
        /// </summary>
        public delegate void VoidDelegate(GameObject go);

        /// <summary>
        /// A handler given the object and a state (pressed or released).
        /// </summary>
        public delegate void BoolDelegate(GameObject go, bool state);

        /// <summary>
        /// A handler given the object and a screen-pixel delta.
        /// </summary>
        public delegate void VectorDelegate(GameObject go, Vector2 delta);
        #endregion

        #region Fields
        /// <summary>
        /// Called when the object is pressed and released over it.
        /// </summary>
        public VoidDelegate onClick;

        /// <summary>
        /// Called with true on press and false on release.
        /// </summary>
        public BoolDelegate onPress;

        /// <summary>
        /// Called for each move while pressed, with the move in screen pixels.
        /// </summary>
        public VectorDelegate onDrag;
        #endregion

        #region Access
        /// <summary>
        /// The listener on <paramref name="go"/>, added when missing (the same instance on later calls).
        /// </summary>
        public static UIEventListener Get(GameObject go)
        {
            var listener = go.GetComponent<UIEventListener>();
            if (listener == null)
            {
                listener = go.AddComponent<UIEventListener>();
            }
            return listener;
        }
        #endregion
    }
}
