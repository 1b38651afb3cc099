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

        /// <summary>Absolute value.</summary>
        public static int Abs(int value) { return Math.Abs(value); }

        /// <summary>Smaller value.</summary>
        public static float Min(float a, float b) { return a < b ? a : b; }

        /// <summary>Smaller value.</summary>
        public static int Min(int a, int b) { return a < b ? a : b; }

        /// <summary>Larger value.</summary>
        public static float Max(float a, float b) { return a > b ? a : b; }

        /// <summary>Larger value.</summary>
        public static int Max(int a, int b) { return a > b ? a : b; }

        /// <summary>Value limited to min..max.</summary>
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

        /// <summary>Value limited to min..max.</summary>
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }

        /// <summary>Value limited to 0..1.</summary>
        public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

        /// <summary>1 for positive or zero, -1 for negative.</summary>
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

        /// <summary>True when the two values are nearly equal.</summary>
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
        }

        #endregion

        #region Rounding

        /// <summary>Nearest integer (halves to even, as Unity).</summary>
        public static float Round(float f) { return (float)Math.Round(f); }

        /// <summary>Largest integer not above f.</summary>
        public static float Floor(float f) { return (float)Math.Floor(f); }

        /// <summary>Smallest integer not below f.</summary>
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }

        /// <summary>Nearest integer (halves to even, as Unity).</summary>
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        /// <summary>Largest integer not above f.</summary>
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        /// <summary>Smallest integer not below f.</summary>
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        #endregion

        #region Powers and trigonometry

        /// <summary>Square root.</summary>
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

        /// <summary>f raised to p.</summary>
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

        /// <summary>e raised to power.</summary>
        public static float Exp(float power) { return (float)Math.Exp(power); }

        /// <summary>Natural logarithm.</summary>
        public static float Log(float f) { return (float)Math.Log(f); }

        /// <summary>Logarithm in a base.</summary>
        public static float Log(float f, float p) { return (float)Math.Log(f, p); }

        /// <summary>Base-10 logarithm.</summary>
        public static float Log10(float f) { return (float)Math.Log10(f); }

        /// <summary>Sine of an angle in radians.</summary>
        public static float Sin(float f) { return (float)Math.Sin(f); }

        /// <summary>Cosine of an angle in radians.</summary>
        public static float Cos(float f) { return (float)Math.Cos(f); }

        /// <summary>Tangent of an angle in radians.</summary>
        public static float Tan(float f) { return (float)Math.Tan(f); }

        /// <summary>Arc-sine in radians.</summary>
        public static float Asin(float f) { return (float)Math.Asin(f); }

        /// <summary>Arc-cosine in radians.</summary>
        public static float Acos(float f) { return (float)Math.Acos(f); }

        /// <summary>Arc-tangent in radians.</summary>
        public static float Atan(float f) { return (float)Math.Atan(f); }

        /// <summary>Angle in radians of the point (x, y).</summary>
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

        #endregion

        #region Interpolation and angles

        /// <summary>Linear interpolation, t clamped to 0..1.</summary>
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        /// <summary>Linear interpolation without clamping t.</summary>
        public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }

        /// <summary>Where value lies between a and b, as 0..1.</summary>
        public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }

        /// <summary>Moves current towards target by at most maxDelta.</summary>
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta)
                return target;
            return current + Sign(target - current) * maxDelta;
        }

        /// <summary>Smooth Hermite interpolation between from and to.</summary>
        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }

        /// <summary>t wrapped into 0..length.</summary>
        public static float Repeat(float t, float length) { return Clamp(t - Floor(t / length) * length, 0f, length); }

        /// <summary>t bounced back and forth in 0..length.</summary>
        public static float PingPong(float t, float length)
        {
            t = Repeat(t, length * 2f);
            return length - Math.Abs(t - length);
        }

        /// <summary>Shortest signed difference between two angles in degrees, in -180..180 (350 to 10 gives 20).</summary>
        public static float DeltaAngle(float current, float target)
        {
            float delta = Repeat(target - current, 360f);
            if (delta > 180f)
                delta -= 360f;
            return delta;
        }

        /// <summary>Lerp between angles in degrees along the shortest way.</summary>
        public static float LerpAngle(float a, float b, float t)
        {
            return a + DeltaAngle(a, b) * Clamp01(t);
        }

        #endregion
    }
}
