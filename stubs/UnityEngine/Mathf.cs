// Stand-in for the Unity engine (UnityEngine.Mathf): float maths helpers with Unity's semantics.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float maths helpers (Unity API).
    /// </summary>
    public static class Mathf
    {
        #region Constants

        /// <summary>π.</summary>
        public const float PI = (float)Math.PI;

        /// <summary>Degrees to radians factor.</summary>
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        /// <summary>Radians to degrees factor.</summary>
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        /// <summary>Positive infinity.</summary>
        public const float Infinity = float.PositiveInfinity;

        /// <summary>Negative infinity.</summary>
        public const float NegativeInfinity = float.NegativeInfinity;

        /// <summary>Smallest positive float.</summary>
        public static readonly float Epsilon = float.Epsilon;

        #endregion

        #region Basic

        /// <summary>Absolute value.</summary>
        public static float Abs(float f) { return Math.Abs(f); }

        /// <summary>Smaller value.</summary>
        public static float Min(float a, float b) { return a < b ? a : b; }

        /// <summary>Larger value.</summary>
        public static float Max(float a, float b) { return a > b ? a : b; }

        /// <summary>Larger value.</summary>
        public static int Max(int a, int b) { return a > b ? a : b; }

        /// <summary>Value limited to min..max.</summary>
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

        /// <summary>Value limited to 0..1.</summary>
        public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

        #endregion

        #region Rounding

        /// <summary>Nearest integer (halves to even, as Unity).</summary>
        public static float Round(float f) { return (float)Math.Round(f); }

        /// <summary>Largest integer not above f.</summary>
        public static float Floor(float f) { return (float)Math.Floor(f); }

        /// <summary>Smallest integer not below f.</summary>
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        #endregion

        #region Powers and trigonometry

        /// <summary>Sine of an angle in radians.</summary>
        public static float Sin(float f) { return (float)Math.Sin(f); }

        /// <summary>Cosine of an angle in radians.</summary>
        public static float Cos(float f) { return (float)Math.Cos(f); }

        #endregion

        #region Interpolation and angles

        /// <summary>t wrapped into 0..length.</summary>
        public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }

        /// <summary>Shortest signed difference between two angles in degrees, in -180..180 (350 to 10 gives 20).</summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            if (delta > 180f)
                delta -= 360f;
            return delta;
        }

        #endregion
    }
}
