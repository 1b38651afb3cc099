// Stand-in for the Unity engine (UnityEngine.SceneManagement.Scene): the one scene the host builds.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene (Unity API). There is only one: every GameObject's scene is the same.
    /// </summary>
    public struct Scene
    {
        #region Members

        /// <summary>"Main".</summary>
        public string name { get { return "Main"; } }

        /// <summary>0.</summary>
        public int buildIndex { get { return 0; } }

        /// <summary>True.</summary>
        public bool isLoaded { get { return true; } }

        /// <summary>True.</summary>
        public bool IsValid()
        {
            return true;
        }

        #endregion
    }
}
