using System;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// Back ease: pulls back slightly before moving (overshoots on EaseOut), t cubed minus t * sin(pi * t).
    /// </summary>
    public class BackEase : EasingFunction
    {
        #region Fields

        /// <summary>Strength of the pull-back, as WPF's default amplitude.</summary>
        private const double Amplitude = 1.0;

        #endregion

        #region EasingFunction

        /// <inheritdoc />
        protected override double EaseInCore(double normalizedTime)
        {
            return Math.Pow(normalizedTime, 3) - normalizedTime * Amplitude * Math.Sin(Math.PI * normalizedTime);
        }

        #endregion
    }
}
