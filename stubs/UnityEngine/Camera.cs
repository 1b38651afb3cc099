// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera mapping screen pixels to world and back.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Camera (Unity API), always computed as orthographic (perspective settings are only held). The view is
    /// centred on the camera's world position: world y spans ±orthographicSize over the screen height and world x
    /// ±orthographicSize × aspect over its width. Screen pixels have their origin at the bottom-left.
    /// </summary>
    public class Camera : Behaviour
    {
        #region Fields

        private static readonly List<Camera> _cameras = new List<Camera>();
        private bool _orthographic = true;
        private float _orthographicSize = 1f;
        private float _fieldOfView = 60f;
        private float _aspect = -1f;

        #endregion

        #region Construction

        /// <summary>Creates a camera (use AddComponent).</summary>
        public Camera()
        {
            _cameras.Add(this);
        }

        #endregion

        #region Static

        /// <summary>The enabled camera tagged "MainCamera", else the first camera made that still exists.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in _cameras)
                {
                    if (camera == null || (object)camera.gameObject == null)
                        continue;
                    if (first == null)
                        first = camera;
                    if (camera.isActiveAndEnabled && camera.gameObject.CompareTag("MainCamera"))
                        return camera;
                }
                return first;
            }
        }

        /// <summary>Forgets every camera.</summary>
        internal static void ResetStub()
        {
            _cameras.Clear();
        }

        #endregion

        #region Settings

        /// <summary>Orthographic flag (the maths is orthographic either way).</summary>
        public bool orthographic { get { return _orthographic; } set { _orthographic = value; } }

        /// <summary>Half the view height in world units (1 by default).</summary>
        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }

        /// <summary>Vertical field of view in degrees (held only).</summary>
        public float fieldOfView { get { return _fieldOfView; } set { _fieldOfView = value; } }

        /// <summary>Width / height: Screen.width / Screen.height unless set.</summary>
        public float aspect
        {
            get { return _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; }
            set { _aspect = value; }
        }

        #endregion

        #region Conversions

        /// <summary>Viewport point (0..1, z = distance from the camera) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = _orthographicSize;
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>World point to viewport (0..1, z = distance from the camera).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            float halfHeight = _orthographicSize;
            float halfWidth = halfHeight * aspect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / halfWidth + 1f) / 2f, (local.y / halfHeight + 1f) / 2f, local.z);
        }

        /// <summary>Screen pixels (origin bottom-left, z = distance from the camera) to world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        /// <summary>World point to screen pixels (origin bottom-left, z = distance from the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        /// <summary>Screen pixels to viewport.</summary>
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        /// <summary>Viewport to screen pixels.</summary>
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        #endregion
    }
}
