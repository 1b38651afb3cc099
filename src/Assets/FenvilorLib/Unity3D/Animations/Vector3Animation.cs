using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    /// <summary>
    /// Animates a Vector3 from <see cref="From"/> to <see cref="To"/>; Tick receives a boxed Vector3.
    /// </summary>
    public class Vector3Animation : AnimationTimeline
    {
        #region Properties

        /// <summary>Start value.</summary>
        public Vector3 From { get; set; }

        /// <summary>End value.</summary>
        public Vector3 To { get; set; }

        #endregion

        #region AnimationTimeline

        /// <inheritdoc />
        protected override object GetValue(float progress)
        {
            // Unclamped, so an overshooting ease goes past the ends.
            return new Vector3(
                From.x + (To.x - From.x) * progress,
                From.y + (To.y - From.y) * progress,
                From.z + (To.z - From.z) * progress);
        }

        #endregion
    }
}
