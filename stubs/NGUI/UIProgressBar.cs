// Stand-in for NGUI (UIProgressBar): a slider value with the static "current" set during its change callbacks.
using UnityEngine;

namespace NGUI.Scripts.Interaction
{
    /// <summary>
    /// Stand-in for NGUI's progress bar / slider: its change callbacks read <see cref="current"/>.<see cref="value"/>.
    /// </summary>
    public class UIProgressBar : MonoBehaviour
    {
        #region Fields & Properties
        /// <summary>
        /// The bar whose change callbacks are running (set by a harness before calling them).
        /// </summary>
        public static UIProgressBar current;

        /// <summary>
        /// The value, 0..1.
        /// </summary>
        public float value { get; set; }
        #endregion
    }
}
