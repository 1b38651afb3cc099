// Stand-in for the Unity engine (UnityEngine.AudioClip): a sound known by name and length; silent.
namespace UnityEngine
{
    /// <summary>
    /// Sound asset (Unity API): a name and a length in seconds, no samples.
    /// </summary>
    public sealed class AudioClip : Object
    {
        #region Fields

        private readonly float _length;

        #endregion

        #region Construction

        /// <summary>A silent clip.</summary>
        internal AudioClip(string name, float length)
        {
            this.name = name;
            _length = length;
        }

        #endregion

        #region Members

        /// <summary>Length in seconds.</summary>
        public float length { get { return _length; } }

        #endregion
    }
}
