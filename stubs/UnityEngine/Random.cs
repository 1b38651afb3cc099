// Stand-in for the Unity engine (UnityEngine.Random): seeded, deterministic random numbers.
namespace UnityEngine
{
    /// <summary>
    /// Random numbers (Unity API). Deterministic: seeded with 0 at start and by <see cref="EngineStub.Reset"/>;
    /// <see cref="InitState"/> sets another seed.
    /// </summary>
    public static class Random
    {
        #region Fields

        private static System.Random _generator = new System.Random(0);

        #endregion

        #region Members

        /// <summary>Restarts the sequence from a seed.</summary>
        public static void InitState(int seed)
        {
            _generator = new System.Random(seed);
        }

        /// <summary>Random float in 0..1 (both ends included).</summary>
        public static float value { get { return (float)_generator.NextDouble(); } }

        /// <summary>Random float in min..max (both ends included).</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)_generator.NextDouble() * (maxInclusive - minInclusive);
        }

        /// <summary>Random int in min..max-1; min when max is not above min.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
                return minInclusive;
            return _generator.Next(minInclusive, maxExclusive);
        }

        /// <summary>Random point inside the unit circle.</summary>
        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = _generator.NextDouble() * System.Math.PI * 2.0;
                double radius = System.Math.Sqrt(_generator.NextDouble());
                return new Vector2((float)(System.Math.Cos(angle) * radius), (float)(System.Math.Sin(angle) * radius));
            }
        }

        #endregion
    }
}
