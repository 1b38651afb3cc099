namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// Quartic ease: t to the fourth power.
    /// </summary>
    public class QuarticEase : EasingFunction
    {
        #region EasingFunction

        /// <inheritdoc />
        protected override double EaseInCore(double normalizedTime)
        {
            double square = normalizedTime * normalizedTime;
            return square * square;
        }

        #endregion
    }
}
