// Stand-in for the Unity engine (UnityEngine.Sprite): a named region of a texture, no pixels.
namespace UnityEngine
{
    /// <summary>
    /// A region of a texture (Unity API): state only.
    /// </summary>
    public sealed class Sprite : Object
    {
        #region Fields

        private Texture2D _texture;
        private Rect _rect;
        private Vector2 _pivot;

        #endregion

        #region Members

        private Sprite()
        {
        }

        /// <summary>The texture.</summary>
        public Texture2D texture { get { return _texture; } }

        /// <summary>The region in pixels.</summary>
        public Rect rect { get { return _rect; } }

        /// <summary>The pivot (0..1).</summary>
        public Vector2 pivot { get { return _pivot; } }

        /// <summary>Makes a sprite from a region of a texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite._texture = texture;
            sprite._rect = rect;
            sprite._pivot = pivot;
            if (texture != null)
                sprite.name = texture.name;
            return sprite;
        }

        #endregion
    }
}
