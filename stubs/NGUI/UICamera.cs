// Stand-in for NGUI (UICamera): turns the engine's pointer input into press, drag and click events on the
// topmost collider under the pointer.
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.UI
{
    /// <summary>
    /// Stand-in for NGUI's event camera. Each frame the first enabled UICamera reads <c>Input</c> and sends
    /// <c>OnPress(true)</c> on press, <c>OnDrag(Vector2)</c> on moves while held, <c>OnPress(false)</c> on release
    /// and then <c>OnClick()</c> if released over the pressed object; to every script on that object through
    /// SendMessage and to its <see cref="UIEventListener"/> delegates. The hit object is the one whose collider
    /// holds the pointer and whose widget depth is highest (nearest to the camera among equals).
    /// </summary>
    public class UICamera : MonoBehaviour
    {
        #region Types
        /// <summary>
        /// One pointer (mouse or touch) from press to release.
        /// </summary>
        public class MouseOrTouch
        {
            /// <summary>Current screen position.</summary>
            public Vector2 pos;
            /// <summary>Screen position at the previous event.</summary>
            public Vector2 lastPos;
            /// <summary>The last move, in screen pixels.</summary>
            public Vector2 delta;
            /// <summary>Every move since the press added up, in screen pixels.</summary>
            public Vector2 totalDelta;
            /// <summary>The object pressed (null when the press hit nothing).</summary>
            public GameObject pressed;
        }
        #endregion

        #region Fields & Properties
        private static readonly List<UICamera> _cameras = new List<UICamera>();
        private static Camera _mainCamera;

        /// <summary>
        /// The pointer whose events are being sent (kept after the release).
        /// </summary>
        public static MouseOrTouch currentTouch;

        private MouseOrTouch _touch;

        /// <summary>
        /// The camera the UI is seen through: the Camera on the first UICamera's object, or the one set here;
        /// Camera.main when neither exists.
        /// </summary>
        public static Camera mainCamera
        {
            get { return _mainCamera != null ? _mainCamera : Camera.main; }
            set { _mainCamera = value; }
        }
        #endregion

        #region MonoBehaviour
        private void Awake()
        {
            if (_mainCamera == null)
            {
                _mainCamera = GetComponent<Camera>();
            }
        }

        private void OnEnable()
        {
            _cameras.Add(this);
        }

        private void OnDisable()
        {
            _cameras.Remove(this);
        }

        private void Update()
        {
            _cameras.RemoveAll(c => c == null);
            if (_cameras.Count == 0 || _cameras[0] != this)
            {
                return;
            }

            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                _touch = new MouseOrTouch { pos = position, lastPos = position, pressed = Raycast(position) };
                currentTouch = _touch;
                SendPress(_touch.pressed, true);
            }
            else if (_touch != null && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
            {
                Move(position);
            }

            if (_touch != null && Input.GetMouseButtonUp(0))
            {
                var pressed = _touch.pressed;
                currentTouch = _touch;
                _touch = null;
                SendPress(pressed, false);
                if (pressed != null && Raycast(position) == pressed)
                {
                    SendClick(pressed);
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Records a move of the held pointer and sends OnDrag when it moved.
        /// </summary>
        private void Move(Vector2 position)
        {
            var delta = position - _touch.lastPos;
            _touch.pos = position;
            if (delta.x == 0f && delta.y == 0f)
            {
                return;
            }
            _touch.lastPos = position;
            _touch.delta = delta;
            _touch.totalDelta += delta;
            currentTouch = _touch;
            SendDrag(_touch.pressed, delta);
        }

        private static void SendPress(GameObject go, bool isDown)
        {
            if (go == null)
            {
                return;
            }
            go.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
            var listener = go.GetComponent<UIEventListener>();
            if (listener != null && listener.onPress != null)
            {
                listener.onPress(go, isDown);
            }
        }

        private static void SendDrag(GameObject go, Vector2 delta)
        {
            if (go == null)
            {
                return;
            }
            go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
            var listener = go.GetComponent<UIEventListener>();
            if (listener != null && listener.onDrag != null)
            {
                listener.onDrag(go, delta);
            }
        }

        private static void SendClick(GameObject go)
        {
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            var listener = go.GetComponent<UIEventListener>();
            if (listener != null && listener.onClick != null)
            {
                listener.onClick(go);
            }
        }
        #endregion

        #region Hit test
        /// <summary>
        /// The object of the topmost enabled collider on an active object under the screen point, or null.
        /// </summary>
        private static GameObject Raycast(Vector2 screenPosition)
        {
            var camera = mainCamera;
            if (camera == null)
            {
                return null;
            }
            var world = camera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
            GameObject best = null;
            var bestDepth = 0;
            var bestZ = 0f;
            foreach (var go in EngineStub.AllObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                var hit = false;
                var z = 0f;
                foreach (var collider in go.GetComponents<Collider>())
                {
                    if (collider.enabled && Holds(collider.bounds, world))
                    {
                        hit = true;
                        z = collider.bounds.center.z;
                        break;
                    }
                }
                if (!hit)
                {
                    foreach (var collider in go.GetComponents<Collider2D>())
                    {
                        if (collider.enabled && Holds(collider.bounds, world))
                        {
                            hit = true;
                            z = collider.bounds.center.z;
                            break;
                        }
                    }
                }
                if (!hit)
                {
                    continue;
                }
                var depth = RaycastDepth(go);
                if (best == null || depth > bestDepth || (depth == bestDepth && z < bestZ))
                {
                    best = go;
                    bestDepth = depth;
                    bestZ = z;
                }
            }
            return best;
        }

        /// <summary>
        /// Whether the world point lies in the bounds seen along the camera's axis (z ignored).
        /// </summary>
        private static bool Holds(Bounds bounds, Vector3 point)
        {
            var min = bounds.min;
            var max = bounds.max;
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
        }

        /// <summary>
        /// The highest widget depth on the object, or on its nearest parent that has widgets; 0 without any.
        /// </summary>
        private static int RaycastDepth(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var widgets = t.GetComponents<UIWidget>();
                if (widgets.Length > 0)
                {
                    var depth = widgets[0].depth;
                    foreach (var widget in widgets)
                    {
                        depth = Mathf.Max(depth, widget.depth);
                    }
                    return depth;
                }
            }
            return 0;
        }
        #endregion
    }
}
