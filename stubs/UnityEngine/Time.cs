// Stand-in for the Unity engine (UnityEngine.Time): simulated time advanced by EngineStub.Frame.
namespace UnityEngine
{
    /// <summary>
    /// Simulated game time (Unity API). Advanced only by EngineStub.Frame, so runs repeat exactly. With
    /// <see cref="timeScale"/> = 0, deltaTime, time, timeSinceLevelLoad and WaitForSeconds stop.
    /// </summary>
    public static class Time
    {
        #region Fields

        /// <summary>Scaled time since start, in double precision.</summary>
        internal static double _time;

        /// <summary>Unscaled time since start, in double precision.</summary>
        internal static double _unscaledTime;
        private static float _deltaTime;
        private static float _unscaledDeltaTime;
        private static float _timeScale = 1f;
        private static int _frameCount;

        #endregion

        #region Properties

        /// <summary>Scaled seconds the current frame advanced.</summary>
        public static float deltaTime { get { return _deltaTime; } }

        /// <summary>Unscaled seconds the current frame advanced.</summary>
        public static float unscaledDeltaTime { get { return _unscaledDeltaTime; } }

        /// <summary>Scaled seconds since start.</summary>
        public static float time { get { return (float)_time; } }

        /// <summary>Scaled seconds since the scene was loaded (= time; the scene loads at start).</summary>
        public static float timeSinceLevelLoad { get { return (float)_time; } }

        /// <summary>Speed of game time: 1 normal, 0 paused.</summary>
        public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0f ? 0f : value; } }

        /// <summary>Number of frames started so far.</summary>
        public static int frameCount { get { return _frameCount; } }

        #endregion

        #region Engine side

        /// <summary>Starts a new frame of deltaTime unscaled seconds.</summary>
        internal static void Advance(float deltaTime)
        {
            _frameCount++;
            _unscaledDeltaTime = deltaTime;
            _unscaledTime += deltaTime;
            _deltaTime = deltaTime * _timeScale;
            _time += _deltaTime;
        }

        /// <summary>Back to time 0, scale 1.</summary>
        internal static void ResetStub()
        {
            _time = 0.0;
            _unscaledTime = 0.0;
            _deltaTime = 0f;
            _unscaledDeltaTime = 0f;
            _timeScale = 1f;
            _frameCount = 0;
        }

        #endregion
    }
}
