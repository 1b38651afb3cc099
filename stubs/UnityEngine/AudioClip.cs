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
        private readonly int _frequency;
        private readonly int _channels;

        #endregion

        #region Construction

        /// <summary>A silent clip.</summary>
        internal AudioClip(string name, float length, int frequency, int channels)
        {
            this.name = name;
            _length = length;
            _frequency = frequency;
            _channels = channels;
        }

        /// <summary>Makes a silent clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f, frequency, channels);
        }

        #endregion

        #region Members

        /// <summary>Length in seconds.</summary>
        public float length { get { return _length; } }

        /// <summary>Samples per second.</summary>
        public int frequency { get { return _frequency; } }

        /// <summary>Number of channels.</summary>
        public int channels { get { return _channels; } }

        /// <summary>Length in samples.</summary>
        public int samples { get { return (int)(_length * _frequency); } }

        #endregion
    }
}
