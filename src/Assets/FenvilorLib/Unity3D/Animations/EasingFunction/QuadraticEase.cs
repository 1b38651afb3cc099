/*
 * Gives the squared ease-in curve, which EasingFunction.Ease turns into the chosen EasingMode.
 */
namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// Quadratic ease: t squared.
    /// </summary>
    public class QuadraticEase : EasingFunction
    {
        #region EasingFunction

        /// <inheritdoc />
        protected override double EaseInCore(double normalizedTime)
        {
            // At 0.5 this gives 0.25, so in the default EaseOut mode Ease returns 1 - 0.25 = 0.75.
            return normalizedTime * normalizedTime;
        }

        #endregion
    }
}
