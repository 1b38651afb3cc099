namespace Assets.FenvilorLib.Unity3D.Animations
{
    /// <summary>
    /// Animates a single number from <see cref="From"/> to <see cref="To"/>; Tick receives a boxed float.
    /// </summary>
    public class DoubleAnimation : AnimationTimeline
    {
        #region Properties

        /// <summary>Start value.</summary>
        public float From { get; set; }

        /// <summary>End value.</summary>
        public float To { get; set; }

        #endregion

        #region AnimationTimeline

        /// <inheritdoc />
        protected override object GetValue(float progress)
        {
            return From + (To - From) * progress;
        }

        #endregion
    }
}
