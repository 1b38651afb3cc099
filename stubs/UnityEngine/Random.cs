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

        /// <summary>Random int in min..max-1; min when max is not above min.</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
                return minInclusive;
            return _generator.Next(minInclusive, maxExclusive);
        }

        #endregion
    }
}
