// Stand-in for the Unity engine (UnityEngine.AsyncOperation): an operation that is always already finished.
namespace UnityEngine
{
    /// <summary>
    /// Background operation (Unity API). Always done; yielding it resumes on the next frame.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }
}
