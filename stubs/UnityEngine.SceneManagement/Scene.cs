// Stand-in for the Unity engine (UnityEngine.SceneManagement.Scene): the one scene the host builds.
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene (Unity API). There is only one: every GameObject's scene is the same.
    /// </summary>
    public struct Scene
    {
    }
}
