// Stand-in for the Unity engine (UnityEngine.Screen): the simulated screen size.
namespace UnityEngine
{
    /// <summary>
    /// Screen size in pixels (Unity API): 1024x768.
    /// </summary>
    public static class Screen
    {
        #region Fields

        private const int DefaultWidth = 1024;
        private const int DefaultHeight = 768;

        #endregion

        #region Members

        /// <summary>Width in pixels.</summary>
        public static int width { get { return DefaultWidth; } }

        /// <summary>Height in pixels.</summary>
        public static int height { get { return DefaultHeight; } }

        #endregion
    }
}
