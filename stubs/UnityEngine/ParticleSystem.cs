// Stand-in for the Unity engine (UnityEngine.ParticleSystem): holds its emission flag; no particles.
namespace UnityEngine
{
    /// <summary>
    /// Particle effect (Unity API): state only.
    /// </summary>
    public class ParticleSystem : Component
    {
        #region Fields

        private bool _enableEmission = true;

        #endregion

        #region Members

        /// <summary>Whether new particles are emitted (Unity marks it obsolete; the game uses it).</summary>
        public bool enableEmission { get { return _enableEmission; } set { _enableEmission = value; } }

        /// <summary>Removes the particles (no-op).</summary>
        public void Clear(bool withChildren = true)
        {
        }

        #endregion
    }
}
