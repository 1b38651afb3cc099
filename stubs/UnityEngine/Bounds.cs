// Stand-in for the Unity engine (UnityEngine.Bounds): an axis-aligned box given by centre and extents.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Axis-aligned bounding box (Unity API). <see cref="Contains"/> tests all three axes, edges included.
    /// </summary>
    public struct Bounds
    {
        #region Fields

        private Vector3 _center;
        private Vector3 _extents;

        #endregion

        #region Construction

        /// <summary>Creates a box from its centre and full size.</summary>
        public Bounds(Vector3 center, Vector3 size)
        {
            _center = center;
            _extents = size * 0.5f;
        }

        #endregion

        #region Properties

        /// <summary>Centre of the box.</summary>
        public Vector3 center { get { return _center; } set { _center = value; } }

        /// <summary>Minimum corner.</summary>
        public Vector3 min { get { return _center - _extents; } set { SetMinMax(value, max); } }

        /// <summary>Maximum corner.</summary>
        public Vector3 max { get { return _center + _extents; } set { SetMinMax(min, value); } }

        #endregion

        #region Methods

        /// <summary>Sets the box from its corners.</summary>
        public void SetMinMax(Vector3 min, Vector3 max)
        {
            _extents = (max - min) * 0.5f;
            _center = min + _extents;
        }

        /// <summary>True when the point is inside the box or on its surface.</summary>
        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x
                && point.y >= lo.y && point.y <= hi.y
                && point.z >= lo.z && point.z <= hi.z;
        }

        /// <summary>Grows the box to include the point.</summary>
        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        #endregion

        #region Operators and object

        /// <summary>Approximate equality of centre and extents.</summary>
        public static bool operator ==(Bounds lhs, Bounds rhs) { return lhs._center == rhs._center && lhs._extents == rhs._extents; }

        /// <summary>Inequality.</summary>
        public static bool operator !=(Bounds lhs, Bounds rhs) { return !(lhs == rhs); }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return other is Bounds && _center.Equals(((Bounds)other)._center) && _extents.Equals(((Bounds)other)._extents);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return _center.GetHashCode() ^ (_extents.GetHashCode() << 2);
        }

        /// <summary>"Center: .., Extents: ..".</summary>
        public override string ToString()
        {
            return "Center: " + _center + ", Extents: " + _extents;
        }

        #endregion
    }
}
