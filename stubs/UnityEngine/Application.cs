// Stand-in for the Unity engine (UnityEngine.Application): facts about the running app (the host acts as the editor).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Facts about the running application (Unity API). The host plays the role of the editor: isEditor is
    /// true, isMobilePlatform false.
    /// </summary>
    public static class Application
    {
        #region Members

        /// <summary>True: the host stands in for the editor.</summary>
        public static bool isEditor { get { return true; } }

        /// <summary>False: not a phone or tablet.</summary>
        public static bool isMobilePlatform { get { return false; } }

        /// <summary>The StreamingAssets folder next to the program.</summary>
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        #endregion
    }
}
