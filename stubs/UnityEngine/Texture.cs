// Stand-in for the Unity engine (UnityEngine.Texture, UnityEngine.Texture2D): images as names and sizes only.
namespace UnityEngine
{
    /// <summary>
    /// Image (Unity API): a name and a size; no pixels.
    /// </summary>
    public class Texture : Object
    {
        #region Fields

        private int _width;
        private int _height;

        #endregion

        #region Members

        /// <summary>Created by subclasses.</summary>
        protected Texture()
        {
        }

        /// <summary>Width in pixels.</summary>
        public virtual int width { get { return _width; } set { _width = value; } }

        /// <summary>Height in pixels.</summary>
        public virtual int height { get { return _height; } set { _height = value; } }

        #endregion
    }

    /// <summary>
    /// 2D texture (Unity API): a name and a size; no pixels.
    /// </summary>
    public class Texture2D : Texture
    {
        #region Members

        /// <summary>Creates a blank texture of that size.</summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        #endregion
    }
}
