// Stand-in for the Unity engine (UnityEngine.Screen): the simulated screen size.
namespace UnityEngine
{
    /// <summary>
    /// Screen size in pixels (Unity API): 1024x768 unless SetResolution is called.
    /// </summary>
    public static class Screen
    {
        #region Fields

        private const int DefaultWidth = 1024;
        private const int DefaultHeight = 768;
        private static int _width = DefaultWidth;
        private static int _height = DefaultHeight;
        private static bool _fullScreen = true;

        #endregion

        #region Members

        /// <summary>Width in pixels.</summary>
        public static int width { get { return _width; } }

        /// <summary>Height in pixels.</summary>
        public static int height { get { return _height; } }

        /// <summary>Whether the game runs full screen (no effect).</summary>
        public static bool fullScreen { get { return _fullScreen; } set { _fullScreen = value; } }

        /// <summary>Sets the screen size (takes effect at once).</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            _width = width;
            _height = height;
            _fullScreen = fullscreen;
        }

        /// <summary>Back to 1024x768.</summary>
        internal static void ResetStub()
        {
            _width = DefaultWidth;
            _height = DefaultHeight;
            _fullScreen = true;
        }

        #endregion
    }
}
