// Stand-in for the Unity engine (UnityEngine.AsyncOperation): an operation that is always already finished.
namespace UnityEngine
{
    /// <summary>
    /// Background operation (Unity API). Always done; yielding it resumes on the next frame.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        #region Members

        /// <summary>True.</summary>
        public bool isDone { get { return true; } }

        /// <summary>1.</summary>
        public float progress { get { return 1f; } }

        #endregion
    }
}
