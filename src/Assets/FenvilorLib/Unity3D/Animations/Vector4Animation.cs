using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    /// <summary>
    /// Animates a Vector4 from <see cref="From"/> to <see cref="To"/>; Tick receives a boxed Vector4.
    /// </summary>
    public class Vector4Animation : AnimationTimeline
    {
        #region Properties

        /// <summary>Start value.</summary>
        public Vector4 From { get; set; }

        /// <summary>End value.</summary>
        public Vector4 To { get; set; }

        #endregion

        #region AnimationTimeline

        /// <inheritdoc />
        protected override object GetValue(float progress)
        {
            // Unclamped, so an overshooting ease goes past the ends.
            return new Vector4(
                From.x + (To.x - From.x) * progress,
                From.y + (To.y - From.y) * progress,
                From.z + (To.z - From.z) * progress,
                From.w + (To.w - From.w) * progress);
        }

        #endregion
    }
}
