using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Layout
{
    /// <summary>
    /// Screen measures for laying widgets out over the whole screen, and the screen-to-world mapping of the UI
    /// camera that the library's own widgets are placed with.
    /// </summary>
    public static class Stretch
    {
        #region Public properties

        /// <summary>
        /// The screen size in pixels.
        /// </summary>
        public static Vector2 ScreenSize
        {
            get { return new Vector2(Screen.width, Screen.height); }
        }

        #endregion

        #region Library helpers

        /// <summary>
        /// World point of a screen point (pixels from the bottom-left) on the UI camera's plane.
        /// </summary>
        internal static Vector3 ScreenToWorld(Vector2 screenPoint)
        {
            var camera = UICamera.mainCamera;
            if (camera == null)
            {
                var scale = 2f / Screen.height;
                return new Vector3((screenPoint.x - Screen.width * 0.5f) * scale, (screenPoint.y - Screen.height * 0.5f) * scale, 0f);
            }
            var world = camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            world.z = 0f;
            return world;
        }

        /// <summary>
        /// Screen point (pixels from the bottom-left) of a world point, through the UI camera.
        /// </summary>
        internal static Vector2 WorldToScreen(Vector3 worldPoint)
        {
            var camera = UICamera.mainCamera;
            if (camera == null)
            {
                var scale = Screen.height / 2f;
                return new Vector2(worldPoint.x * scale + Screen.width * 0.5f, worldPoint.y * scale + Screen.height * 0.5f);
            }
            return camera.WorldToScreenPoint(worldPoint);
        }

        /// <summary>
        /// World units covered by one screen pixel.
        /// </summary>
        internal static float WorldUnitsPerPixel
        {
            get { return ScreenToWorld(new Vector2(1f, 0f)).x - ScreenToWorld(Vector2.zero).x; }
        }

        /// <summary>
        /// Scales a transform so that one of its local units covers one screen pixel, whatever its parents'
        /// scale, and puts its centre on the given screen point.
        /// </summary>
        internal static void PlaceInPixels(Transform target, Vector2 screenPoint)
        {
            var parentScale = Vector3.one;
            for (var parent = target.parent; parent != null; parent = parent.parent)
            {
                parentScale.x *= parent.localScale.x;
                parentScale.y *= parent.localScale.y;
            }
            var unit = WorldUnitsPerPixel;
            target.localScale = new Vector3(
                parentScale.x != 0f ? unit / parentScale.x : unit,
                parentScale.y != 0f ? unit / parentScale.y : unit,
                1f);
            target.position = ScreenToWorld(screenPoint);
        }

        #endregion
    }
}
