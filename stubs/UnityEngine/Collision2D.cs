// Stand-in for the Unity engine (UnityEngine.Collision2D, UnityEngine.ContactPoint2D): collision reports. There
// is no 2D physics here, so the engine never raises OnCollisionEnter2D.
namespace UnityEngine
{
    /// <summary>
    /// One contact of a 2D collision (Unity API).
    /// </summary>
    public struct ContactPoint2D
    {
        #region Fields

        private Vector2 _normal;

        #endregion

        #region Members

        /// <summary>Surface normal at the contact.</summary>
        public Vector2 normal { get { return _normal; } internal set { _normal = value; } }

        #endregion
    }

    /// <summary>
    /// A 2D collision (Unity API; held only).
    /// </summary>
    public class Collision2D
    {
        #region Fields

        private GameObject _gameObject;
        private ContactPoint2D[] _contacts = new ContactPoint2D[0];

        #endregion

        #region Members

        /// <summary>The other object.</summary>
        public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }

        /// <summary>Contact points.</summary>
        public ContactPoint2D[] contacts { get { return _contacts; } internal set { _contacts = value; } }

        #endregion
    }
}
