// Stand-in for the Unity engine (UnityEngine.Input): mouse, touch and keys as set by the host for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input state of the current frame (Unity API), fed by the host through the stand-in-only setters
    /// <see cref="SetMouse"/> and <see cref="PressKey"/>. Positions are pixels, origin bottom-left. The mouse
    /// (button 0) is mirrored as touch 0.
    /// </summary>
    public static class Input
    {
        #region Fields

        private static Vector3 _pendingMousePosition;
        private static bool _pendingHeld;
        private static readonly List<KeyCode> _pendingKeys = new List<KeyCode>();
        private static Vector3 _mousePosition;
        private static bool _held;
        private static bool _down;
        private static bool _up;
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static Touch[] _touches = new Touch[0];

        #endregion

        #region Host setters (stand-in only, not Unity API)

        /// <summary>
        /// Stand-in only: the pointer for the next frame. Button-down/up edges are computed once, when that
        /// frame starts.
        /// </summary>
        public static void SetMouse(Vector3 screenPosition, bool buttonHeld)
        {
            _pendingMousePosition = screenPosition;
            _pendingHeld = buttonHeld;
        }

        /// <summary>Stand-in only: GetKeyDown(key) is true during the next frame only.</summary>
        public static void PressKey(KeyCode key)
        {
            _pendingKeys.Add(key);
        }

        #endregion

        #region Mouse and keys

        /// <summary>Pointer position in pixels (origin bottom-left, z = 0).</summary>
        public static Vector3 mousePosition { get { return _mousePosition; } }

        /// <summary>True while button 0 is held.</summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && _held;
        }

        /// <summary>True during the frame button 0 went down.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _down;
        }

        /// <summary>True during the frame button 0 went up.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _up;
        }

        /// <summary>True during the frame the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        #endregion

        #region Touches

        /// <summary>Number of touches this frame (1 while the mouse is held and on the frame it is released).</summary>
        public static int touchCount { get { return _touches.Length; } }

        /// <summary>The touches of this frame (a copy).</summary>
        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }

        /// <summary>Touch by index.</summary>
        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        #endregion

        #region Engine side

        /// <summary>Applies the pending input: edges, position, keys and the mirrored touch.</summary>
        internal static void BeginFrame()
        {
            Vector3 delta = _pendingMousePosition - _mousePosition;
            _down = _pendingHeld && !_held;
            _up = !_pendingHeld && _held;
            _held = _pendingHeld;
            _mousePosition = _pendingMousePosition;
            _keysDown.Clear();
            foreach (KeyCode key in _pendingKeys)
                _keysDown.Add(key);
            _pendingKeys.Clear();
            if (_down || _up || _held)
            {
                TouchPhase phase = _down ? TouchPhase.Began : _up ? TouchPhase.Ended
                    : (delta.x != 0f || delta.y != 0f) ? TouchPhase.Moved : TouchPhase.Stationary;
                _touches = new[] { MakeTouch(phase, _down ? Vector2.zero : (Vector2)delta) };
            }
            else
            {
                _touches = new Touch[0];
            }
        }

        /// <summary>Clears the edges and key presses of the frame that just ended.</summary>
        internal static void EndFrame()
        {
            _down = false;
            _up = false;
            _keysDown.Clear();
            _touches = _held ? new[] { MakeTouch(TouchPhase.Stationary, Vector2.zero) } : new Touch[0];
        }

        private static Touch MakeTouch(TouchPhase phase, Vector2 delta)
        {
            Touch touch = new Touch();
            touch.fingerId = 0;
            touch.position = _mousePosition;
            touch.deltaPosition = delta;
            touch.deltaTime = Time.unscaledDeltaTime;
            touch.tapCount = 1;
            touch.phase = phase;
            return touch;
        }

        /// <summary>No input at all.</summary>
        internal static void ResetStub()
        {
            _pendingMousePosition = Vector3.zero;
            _pendingHeld = false;
            _pendingKeys.Clear();
            _mousePosition = Vector3.zero;
            _held = false;
            _down = false;
            _up = false;
            _keysDown.Clear();
            _touches = new Touch[0];
        }

        #endregion
    }
}
