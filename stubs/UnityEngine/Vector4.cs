// Stand-in for the Unity engine (UnityEngine.Vector4): a plain 4D vector struct (colour tweens use it).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Four-component vector (Unity API). Converts to and from <see cref="Color"/> (see Color).
    /// </summary>
    public struct Vector4
    {
        #region Fields

        /// <summary>X component.</summary>
        public float x;

        /// <summary>Y component.</summary>
        public float y;

        /// <summary>Z component.</summary>
        public float z;

        /// <summary>W component.</summary>
        public float w;

        #endregion

        #region Construction

        /// <summary>Creates a vector from its components.</summary>
        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        #endregion

        #region Members

        /// <summary>(0, 0, 0, 0).</summary>
        public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }

        /// <summary>Squared length.</summary>
        public float sqrMagnitude { get { return x * x + y * y + z * z + w * w; } }

        #endregion

        #region Operators

        /// <summary>Sum.</summary>
        public static Vector4 operator +(Vector4 a, Vector4 b) { return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w); }

        /// <summary>Difference.</summary>
        public static Vector4 operator -(Vector4 a, Vector4 b) { return new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w); }

        /// <summary>Negation.</summary>
        public static Vector4 operator -(Vector4 a) { return new Vector4(-a.x, -a.y, -a.z, -a.w); }

        /// <summary>Scaling.</summary>
        public static Vector4 operator *(Vector4 a, float d) { return new Vector4(a.x * d, a.y * d, a.z * d, a.w * d); }

        /// <summary>Scaling.</summary>
        public static Vector4 operator *(float d, Vector4 a) { return a * d; }

        /// <summary>Division by a number.</summary>
        public static Vector4 operator /(Vector4 a, float d) { return new Vector4(a.x / d, a.y / d, a.z / d, a.w / d); }

        /// <summary>Approximate equality (as Unity).</summary>
        public static bool operator ==(Vector4 lhs, Vector4 rhs) { return (lhs - rhs).sqrMagnitude < 9.99999944E-11f; }

        /// <summary>Approximate inequality (as Unity).</summary>
        public static bool operator !=(Vector4 lhs, Vector4 rhs) { return !(lhs == rhs); }

        #endregion

        #region Object

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            if (!(other is Vector4))
                return false;
            Vector4 v = (Vector4)other;
            return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z) && w.Equals(v.w);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        /// <summary>"(x, y, z, w)" with one decimal.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }

        #endregion
    }
}
