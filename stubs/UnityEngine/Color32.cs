// Stand-in for the Unity engine (UnityEngine.Color32): RGBA colour in bytes, converting to and from Color.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// RGBA colour with byte components (Unity API).
    /// </summary>
    public struct Color32
    {
        #region Fields

        /// <summary>Red, 0..255.</summary>
        public byte r;

        /// <summary>Green, 0..255.</summary>
        public byte g;

        /// <summary>Blue, 0..255.</summary>
        public byte b;

        /// <summary>Alpha, 0..255.</summary>
        public byte a;

        #endregion

        #region Construction

        /// <summary>Creates a colour.</summary>
        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        #endregion

        #region Conversions

        /// <summary>Float colour to bytes (clamped and rounded).</summary>
        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        /// <summary>Byte colour to floats (divided by 255).</summary>
        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        private static byte ToByte(float value)
        {
            return (byte)Math.Round(Mathf.Clamp01(value) * 255f);
        }

        #endregion

        #region Object

        /// <summary>"RGBA(r, g, b, a)".</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }

        #endregion
    }
}
