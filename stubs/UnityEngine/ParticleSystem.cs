// Stand-in for the Unity engine (UnityEngine.ParticleSystem): holds its playing/emission state; no particles.
namespace UnityEngine
{
    /// <summary>
    /// Particle effect (Unity API): state only.
    /// </summary>
    public class ParticleSystem : Component
    {
        #region Fields

        private bool _enableEmission = true;
        private bool _isPlaying;

        #endregion

        #region Members

        /// <summary>Whether new particles are emitted (Unity marks it obsolete; the game uses it).</summary>
        public bool enableEmission { get { return _enableEmission; } set { _enableEmission = value; } }

        /// <summary>True after Play until Stop.</summary>
        public bool isPlaying { get { return _isPlaying; } }

        /// <summary>Starts the effect.</summary>
        public void Play(bool withChildren = true)
        {
            _isPlaying = true;
        }

        /// <summary>Stops the effect.</summary>
        public void Stop(bool withChildren = true)
        {
            _isPlaying = false;
        }

        /// <summary>Removes the particles (no-op).</summary>
        public void Clear(bool withChildren = true)
        {
        }

        #endregion
    }
}
