// Stand-in for the Unity engine (UnityEngine.Color): RGBA colour in 0..1 floats, with Unity's conversions.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// RGBA colour with float components (Unity API). Converts to and from <see cref="Vector4"/> and
    /// <see cref="Color32"/>.
    /// </summary>
    public struct Color
    {
        #region Fields

        /// <summary>Red, 0..1.</summary>
        public float r;

        /// <summary>Green, 0..1.</summary>
        public float g;

        /// <summary>Blue, 0..1.</summary>
        public float b;

        /// <summary>Alpha, 0..1.</summary>
        public float a;

        #endregion

        #region Construction

        /// <summary>Creates an opaque colour.</summary>
        public Color(float r, float g, float b)
            : this(r, g, b, 1f)
        {
        }

        /// <summary>Creates a colour.</summary>
        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        #endregion

        #region Constants

        /// <summary>Opaque white.</summary>
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        /// <summary>Opaque black.</summary>
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }

        /// <summary>Opaque blue.</summary>
        public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }

        /// <summary>Opaque grey (0.5).</summary>
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        #endregion

        #region Operators

        /// <summary>Component-wise sum.</summary>
        public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }

        /// <summary>Component-wise difference.</summary>
        public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }

        /// <summary>Component-wise product.</summary>
        public static Color operator *(Color x, Color y) { return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }

        /// <summary>Scaling.</summary>
        public static Color operator *(Color x, float d) { return new Color(x.r * d, x.g * d, x.b * d, x.a * d); }

        /// <summary>Scaling.</summary>
        public static Color operator *(float d, Color x) { return x * d; }

        /// <summary>Division by a number.</summary>
        public static Color operator /(Color x, float d) { return new Color(x.r / d, x.g / d, x.b / d, x.a / d); }

        /// <summary>Approximate equality (as Unity, through Vector4).</summary>
        public static bool operator ==(Color lhs, Color rhs) { return (Vector4)lhs == (Vector4)rhs; }

        /// <summary>Approximate inequality.</summary>
        public static bool operator !=(Color lhs, Color rhs) { return !(lhs == rhs); }

        /// <summary>Colour as (r, g, b, a).</summary>
        public static implicit operator Vector4(Color c) { return new Vector4(c.r, c.g, c.b, c.a); }

        /// <summary>(x, y, z, w) as a colour.</summary>
        public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }

        #endregion

        #region Object

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            if (!(other is Color))
                return false;
            Color c = (Color)other;
            return r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return ((Vector4)this).GetHashCode();
        }

        /// <summary>"RGBA(r, g, b, a)" with three decimals, as Unity prints it.</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }

        #endregion
    }
}
