// Stand-in for the Unity engine (UnityEngine.Rect): an axis-aligned rectangle (x, y, width, height).
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Rectangle given by its minimum corner and its size (Unity API). Equality compares all four values.
    /// </summary>
    public struct Rect
    {
        #region Fields

        private float _x;
        private float _y;
        private float _width;
        private float _height;

        #endregion

        #region Construction

        /// <summary>Creates a rectangle from its minimum corner and size.</summary>
        public Rect(float x, float y, float width, float height)
        {
            _x = x;
            _y = y;
            _width = width;
            _height = height;
        }

        #endregion

        #region Properties

        /// <summary>Minimum x.</summary>
        public float x { get { return _x; } set { _x = value; } }

        /// <summary>Minimum y.</summary>
        public float y { get { return _y; } set { _y = value; } }

        /// <summary>Width.</summary>
        public float width { get { return _width; } set { _width = value; } }

        /// <summary>Height.</summary>
        public float height { get { return _height; } set { _height = value; } }

        /// <summary>Minimum x (keeps xMax).</summary>
        public float xMin { get { return _x; } set { float oldMax = xMax; _x = value; _width = oldMax - _x; } }

        /// <summary>Minimum y (keeps yMax).</summary>
        public float yMin { get { return _y; } set { float oldMax = yMax; _y = value; _height = oldMax - _y; } }

        /// <summary>Maximum x.</summary>
        public float xMax { get { return _x + _width; } set { _width = value - _x; } }

        /// <summary>Maximum y.</summary>
        public float yMax { get { return _y + _height; } set { _height = value - _y; } }

        /// <summary>Centre point.</summary>
        public Vector2 center
        {
            get { return new Vector2(_x + _width / 2f, _y + _height / 2f); }
            set { _x = value.x - _width / 2f; _y = value.y - _height / 2f; }
        }

        #endregion

        #region Methods

        /// <summary>True when the point lies inside (minimum edges included, maximum edges excluded).</summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        /// <summary>True when the point's x and y lie inside (z is ignored).</summary>
        public bool Contains(Vector3 point)
        {
            return Contains(new Vector2(point.x, point.y));
        }

        #endregion

        #region Operators and object

        /// <summary>Exact equality of all four values.</summary>
        public static bool operator ==(Rect lhs, Rect rhs)
        {
            return lhs._x == rhs._x && lhs._y == rhs._y && lhs._width == rhs._width && lhs._height == rhs._height;
        }

        /// <summary>Inequality.</summary>
        public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            return other is Rect && this == (Rect)other;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return _x.GetHashCode() ^ (_width.GetHashCode() << 2) ^ (_y.GetHashCode() >> 2) ^ (_height.GetHashCode() >> 1);
        }

        /// <summary>"(x:.., y:.., width:.., height:..)".</summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height);
        }

        #endregion
    }
}
