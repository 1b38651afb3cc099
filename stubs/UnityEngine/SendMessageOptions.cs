// Stand-in for the Unity engine (UnityEngine.SendMessageOptions): whether SendMessage needs a receiver.
namespace UnityEngine
{
    /// <summary>
    /// Whether SendMessage logs an error when no script has the method (Unity API).
    /// </summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }
}
