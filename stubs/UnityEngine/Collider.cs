// Stand-in for the Unity engine (UnityEngine.Collider, UnityEngine.BoxCollider): 3D colliders with world-space
// bounds; no physics simulation.
namespace UnityEngine
{
    /// <summary>
    /// 3D collider (Unity API). Only holds its shape; <see cref="bounds"/> is in world space.
    /// </summary>
    public class Collider : Component
    {
        #region Fields

        private bool _enabled = true;

        #endregion

        #region Members

        /// <summary>Disabled colliders are ignored by pointer hit tests.</summary>
        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        /// <summary>World-space axis-aligned box around the collider.</summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        /// <summary>World AABB of a local box (centre, size) seen through a transform (rotation and scale included).</summary>
        internal static Bounds WorldBounds(Transform transform, Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Bounds result = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    center.x + ((i & 1) == 0 ? -half.x : half.x),
                    center.y + ((i & 2) == 0 ? -half.y : half.y),
                    center.z + ((i & 4) == 0 ? -half.z : half.z));
                result.Encapsulate(transform.TransformPoint(corner));
            }
            return result;
        }

        #endregion
    }

    /// <summary>
    /// Box-shaped 3D collider (Unity API): size in local space, 1 by default, centred on the object.
    /// </summary>
    public class BoxCollider : Collider
    {
        #region Fields

        private Vector3 _size = Vector3.one;

        #endregion

        #region Members

        /// <summary>Size in local space.</summary>
        public Vector3 size { get { return _size; } set { _size = value; } }

        /// <summary>World-space box, including parent scale and rotation.</summary>
        public override Bounds bounds
        {
            get { return WorldBounds(transform, Vector3.zero, _size); }
        }

        #endregion
    }
}
