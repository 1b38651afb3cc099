// Stand-in for the Unity engine (UnityEngine.Touch, UnityEngine.TouchPhase): one finger on the screen.
namespace UnityEngine
{
    /// <summary>
    /// Phase of a touch in the current frame (Unity API).
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    /// <summary>
    /// One touch (Unity API). The stand-in's only touch mirrors the mouse.
    /// </summary>
    public struct Touch
    {
        #region Fields

        private int _fingerId;
        private Vector2 _position;
        private Vector2 _deltaPosition;
        private float _deltaTime;
        private int _tapCount;
        private TouchPhase _phase;

        #endregion

        #region Properties

        /// <summary>Id of the finger (0 here).</summary>
        public int fingerId { get { return _fingerId; } set { _fingerId = value; } }

        /// <summary>Position in pixels, origin bottom-left.</summary>
        public Vector2 position { get { return _position; } set { _position = value; } }

        /// <summary>Movement since the last frame in pixels.</summary>
        public Vector2 deltaPosition { get { return _deltaPosition; } set { _deltaPosition = value; } }

        /// <summary>Seconds since the last change.</summary>
        public float deltaTime { get { return _deltaTime; } set { _deltaTime = value; } }

        /// <summary>Number of taps.</summary>
        public int tapCount { get { return _tapCount; } set { _tapCount = value; } }

        /// <summary>Phase in this frame.</summary>
        public TouchPhase phase { get { return _phase; } set { _phase = value; } }

        #endregion
    }
}
