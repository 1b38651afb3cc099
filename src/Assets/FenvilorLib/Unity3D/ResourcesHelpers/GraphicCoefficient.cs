using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.ResourcesHelpers
{
    /// <summary>
    /// The resolution factor of the graphics in use: 2 when the high-resolution art is used (screens taller
    /// than <see cref="HighResolutionHeight"/> pixels), else 1. Pixel-perfect sizes are divided by it so art
    /// looks the same size at every resolution.
    /// </summary>
    public static class GraphicCoefficient
    {
        #region Fields

        /// <summary>Screen height above which the high-resolution art is used.</summary>
        public const int HighResolutionHeight = 1100;

        #endregion

        #region Public methods

        /// <summary>
        /// The current resolution factor (1 or 2).
        /// </summary>
        public static float GetCoefficient()
        {
            return Screen.height > HighResolutionHeight ? 2f : 1f;
        }

        #endregion
    }
}
