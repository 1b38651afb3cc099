using System;

namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// Base of the easing curves (as in WPF): a subclass gives the ease-in curve, and <see cref="EasingMode"/>
    /// says whether it applies at the start, at the end, or at both.
    /// </summary>
    public abstract class EasingFunction
    {
        #region Properties

        /// <summary>Which end the curve applies to. EaseOut by default.</summary>
        public EasingMode EasingMode { get; set; }

        #endregion

        #region Constructors

        /// <summary>Creates an ease in EaseOut mode.</summary>
        protected EasingFunction()
        {
            EasingMode = EasingMode.EaseOut;
        }

        #endregion

        #region Easing

        /// <summary>Maps a normalized time 0..1 to the eased progress (0 at 0, 1 at 1).</summary>
        public double Ease(double normalizedTime)
        {
            double t = normalizedTime;
            switch (EasingMode)
            {
                case EasingMode.EaseIn:
                    return EaseInCore(t);
                case EasingMode.EaseOut:
                    return 1 - EaseInCore(1 - t);
                case EasingMode.EaseInOut:
                    return t < 0.5
                        ? EaseInCore(t * 2) * 0.5
                        : (1 - EaseInCore((1 - t) * 2)) * 0.5 + 0.5;
                case EasingMode.EaseOutIn:
                    return t < 0.5
                        ? (1 - EaseInCore(1 - t * 2)) * 0.5
                        : EaseInCore(t * 2 - 1) * 0.5 + 0.5;
                default:
                    throw new ArgumentOutOfRangeException("EasingMode");
            }
        }

        /// <summary>The ease-in curve: 0 at 0, 1 at 1.</summary>
        protected abstract double EaseInCore(double normalizedTime);

        #endregion
    }
}
