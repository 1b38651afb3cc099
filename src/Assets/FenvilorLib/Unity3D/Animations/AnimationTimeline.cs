using System;

namespace Assets.FenvilorLib.Unity3D.Animations
{
    /// <summary>
    /// Base of the animations a <see cref="Storyboard"/> runs: timing (Duration, BeginTime, AutoReverse), easing,
    /// and the <see cref="Tick"/> event that receives each new value boxed.
    /// </summary>
    public abstract class AnimationTimeline
    {
        #region Properties

        /// <summary>Time from the start value to the end value.</summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// Start offset from the storyboard's Begin. A negative value (the form the game uses) delays the start
        /// by its magnitude, as does a positive one.
        /// </summary>
        public TimeSpan BeginTime { get; set; }

        /// <summary>Whether the animation plays back to its start value after reaching the end, over a second Duration.</summary>
        public bool AutoReverse { get; set; }

        /// <summary>Easing applied to the progress; null means linear.</summary>
        public EasingFunction.EasingFunction EasingFunction { get; set; }

        #endregion

        #region Events

        /// <summary>Raised with the current value, boxed (float, Vector2, Vector3 or Vector4 by subclass).</summary>
        public event Action<object> Tick;

        #endregion

        #region Timing (used by Storyboard)

        /// <summary>Start delay in seconds.</summary>
        internal double DelaySeconds
        {
            get { return Math.Abs(BeginTime.TotalSeconds); }
        }

        /// <summary>Seconds of one pass from the start value to the end value.</summary>
        internal double DurationSeconds
        {
            get { return Math.Max(0, Duration.TotalSeconds); }
        }

        /// <summary>Seconds from the storyboard's Begin to this animation's end.</summary>
        internal double EndSeconds
        {
            get { return DelaySeconds + DurationSeconds * (AutoReverse ? 2 : 1); }
        }

        /// <summary>Raises Tick with the value at the given time since the storyboard's Begin (clamped to the end).</summary>
        internal void RaiseTickAt(double storyboardSeconds)
        {
            double local = Math.Min(storyboardSeconds, EndSeconds) - DelaySeconds;
            double duration = DurationSeconds;

            double progress;
            if (duration <= 0)
                progress = AutoReverse ? 0 : 1;
            else if (local <= duration)
                progress = local / duration;
            else
                progress = 2 - local / duration;
            progress = Math.Max(0, Math.Min(1, progress));

            if (EasingFunction != null)
                progress = EasingFunction.Ease(progress);

            var handler = Tick;
            if (handler != null)
                handler(GetValue((float)progress));
        }

        /// <summary>The boxed value at the given (eased) progress, 0 = From, 1 = To.</summary>
        protected abstract object GetValue(float progress);

        #endregion
    }
}
