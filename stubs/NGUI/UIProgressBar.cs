// Stand-in for NGUI (UIProgressBar, with UISlider's pointer handling): a slider value with the static "current"
// set while its change callback runs.
using System;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace NGUI.Scripts.Interaction
{
    /// <summary>
    /// Stand-in for NGUI's progress bar / slider: a press or drag on it sets the value from the pointer's place
    /// along its widget, and its change callback reads <see cref="current"/>.<see cref="value"/>.
    /// </summary>
    public class UIProgressBar : MonoBehaviour
    {
        #region Fields & Properties
        /// <summary>
        /// The bar whose change callback is running.
        /// </summary>
        public static UIProgressBar current;

        /// <summary>
        /// The inspector's "On Value Change" callback.
        /// </summary>
        public Action onChange;

        private float _value;

        /// <summary>
        /// The value, 0..1; setting it runs the change callback.
        /// </summary>
        public float value
        {
            get { return _value; }
            set
            {
                _value = Mathf.Clamp01(value);
                var previous = current;
                current = this;
                if (onChange != null)
                {
                    onChange();
                }
                current = previous;
            }
        }
        #endregion

        #region NGUI events
        private void OnPress(bool isDown)
        {
            if (isDown)
            {
                SetFromPointer();
            }
        }

        private void OnDrag(Vector2 delta)
        {
            SetFromPointer();
        }

        /// <summary>The pointer's place between the left and right edges of the bar's widget.</summary>
        private void SetFromPointer()
        {
            var widget = GetComponent<UIWidget>();
            var camera = UICamera.mainCamera;
            if (widget == null || camera == null)
            {
                return;
            }
            var corners = widget.worldCorners;
            var left = camera.WorldToScreenPoint(corners[0]).x;
            var right = camera.WorldToScreenPoint(corners[2]).x;
            value = (UnityEngine.Input.mousePosition.x - left) / Mathf.Max(1f, right - left);
        }
        #endregion
    }
}
