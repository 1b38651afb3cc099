using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Layout
{
    /// <summary>
    /// Scales its object so that a layout made for <see cref="DesignSize"/> fits the screen; the scale it
    /// sets (never zero) is the layout's scale coefficient.
    /// </summary>
    public class Scaler : MonoBehaviour
    {
        #region Fields

        /// <summary>Which screen measure the layout follows.</summary>
        public ScaleMode Mode = ScaleMode.MinOfWidthAndHeight;

        /// <summary>Screen size, in pixels, the layout was made for.</summary>
        public Vector2 DesignSize = new Vector2(1024f, 768f);

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the object's scale from the current screen size.
        /// </summary>
        public void Scale()
        {
            var byWidth = Screen.width / DesignSize.x;
            var byHeight = Screen.height / DesignSize.y;
            float coefficient;
            switch (Mode)
            {
                case ScaleMode.ScreenWidth:
                    coefficient = byWidth;
                    break;
                case ScaleMode.ScreenHeight:
                    coefficient = byHeight;
                    break;
                case ScaleMode.MaxOfWidthAndHeight:
                    coefficient = Mathf.Max(byWidth, byHeight);
                    break;
                default:
                    coefficient = Mathf.Min(byWidth, byHeight);
                    break;
            }
            if (coefficient <= 0f)
            {
                coefficient = 1f;
            }
            transform.localScale = new Vector3(coefficient, coefficient, 1f);
        }

        #endregion
    }
}
