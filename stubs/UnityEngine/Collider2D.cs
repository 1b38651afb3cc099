// Stand-in for the Unity engine (UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D, PolygonCollider2D):
// 2D shapes with world-space bounds and OverlapPoint; no physics simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// 2D collider (Unity API). Its shape is in the object's local space; <see cref="OverlapPoint"/> maps the
    /// world point into that space (so scale and rotation count). Disabled or inactive colliders overlap nothing.
    /// </summary>
    public class Collider2D : Behaviour
    {
        #region Fields

        private Vector2 _offset;

        #endregion

        #region Members

        /// <summary>Shape offset in local space.</summary>
        public Vector2 offset { get { return _offset; } set { _offset = value; } }

        /// <summary>World-space box around the shape (zero depth at the object's z).</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 min, max;
                LocalBox(out min, out max);
                return Collider.WorldBounds(transform, new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, 0f),
                    new Vector3(max.x - min.x, max.y - min.y, 0f));
            }
        }

        /// <summary>True when the world point lies inside the shape.</summary>
        public bool OverlapPoint(Vector2 point)
        {
            if (!isActiveAndEnabled)
                return false;
            Vector3 scale = transform.lossyScale;
            if (scale.x == 0f || scale.y == 0f)
                return false;
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return ContainsLocal(new Vector2(local.x, local.y));
        }

        /// <summary>True when the local point lies inside the shape.</summary>
        internal virtual bool ContainsLocal(Vector2 point)
        {
            return false;
        }

        /// <summary>Local box around the shape.</summary>
        internal virtual void LocalBox(out Vector2 min, out Vector2 max)
        {
            min = _offset;
            max = _offset;
        }

        #endregion
    }

    /// <summary>
    /// Rectangle collider (Unity API): size 1x1 by default, centred on the offset.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        #region Fields

        private Vector2 _size = Vector2.one;

        #endregion

        #region Members

        /// <summary>Size in local space.</summary>
        public Vector2 size { get { return _size; } set { _size = value; } }

        /// <inheritdoc/>
        internal override bool ContainsLocal(Vector2 point)
        {
            return System.Math.Abs(point.x - offset.x) <= _size.x / 2f && System.Math.Abs(point.y - offset.y) <= _size.y / 2f;
        }

        /// <inheritdoc/>
        internal override void LocalBox(out Vector2 min, out Vector2 max)
        {
            min = offset - _size / 2f;
            max = offset + _size / 2f;
        }

        #endregion
    }

    /// <summary>
    /// Circle collider (Unity API): radius 0.5 by default, centred on the offset.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        #region Fields

        private float _radius = 0.5f;

        #endregion

        #region Members

        /// <summary>Radius in local space.</summary>
        public float radius { get { return _radius; } set { _radius = value; } }

        /// <inheritdoc/>
        internal override bool ContainsLocal(Vector2 point)
        {
            return (point - offset).sqrMagnitude <= _radius * _radius;
        }

        /// <inheritdoc/>
        internal override void LocalBox(out Vector2 min, out Vector2 max)
        {
            min = offset - new Vector2(_radius, _radius);
            max = offset + new Vector2(_radius, _radius);
        }

        #endregion
    }

    /// <summary>
    /// Polygon collider (Unity API): one or more closed paths of local points (even-odd rule). Empty by default.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        #region Fields

        private readonly List<Vector2[]> _paths = new List<Vector2[]>();

        #endregion

        #region Members

        /// <summary>Number of paths.</summary>
        public int pathCount
        {
            get { return _paths.Count; }
            set
            {
                while (_paths.Count < value)
                    _paths.Add(new Vector2[0]);
                if (_paths.Count > value)
                    _paths.RemoveRange(value, _paths.Count - value);
            }
        }

        /// <summary>Sets a path's local points (the path list grows as needed).</summary>
        public void SetPath(int index, Vector2[] points)
        {
            if (pathCount <= index)
                pathCount = index + 1;
            _paths[index] = (Vector2[])points.Clone();
        }

        /// <inheritdoc/>
        internal override bool ContainsLocal(Vector2 point)
        {
            bool inside = false;
            Vector2 p = point - offset;
            foreach (Vector2[] path in _paths)
            {
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    if ((path[i].y > p.y) != (path[j].y > p.y)
                        && p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                        inside = !inside;
                }
            }
            return inside;
        }

        /// <inheritdoc/>
        internal override void LocalBox(out Vector2 min, out Vector2 max)
        {
            min = offset;
            max = offset;
            bool first = true;
            foreach (Vector2[] path in _paths)
            {
                foreach (Vector2 q in path)
                {
                    Vector2 v = q + offset;
                    if (first)
                    {
                        min = v;
                        max = v;
                        first = false;
                    }
                    min = new Vector2(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y));
                    max = new Vector2(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y));
                }
            }
        }

        #endregion
    }
}
