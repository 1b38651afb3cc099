using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    /// <summary>
    /// Animates a Vector2 from <see cref="From"/> to <see cref="To"/>; Tick receives a boxed Vector2.
    /// </summary>
    public class Vector2Animation : AnimationTimeline
    {
        #region Properties

        /// <summary>Start value.</summary>
        public Vector2 From { get; set; }

        /// <summary>End value.</summary>
        public Vector2 To { get; set; }

        #endregion

        #region AnimationTimeline

        /// <inheritdoc />
        protected override object GetValue(float progress)
        {
            // Unclamped, so an overshooting ease goes past the ends.
            return new Vector2(
                From.x + (To.x - From.x) * progress,
                From.y + (To.y - From.y) * progress);
        }

        #endregion
    }
}
