// Stand-in for the Unity engine (UnityEngine.Sprite): a region of a texture known by name, no pixels.
namespace UnityEngine
{
    /// <summary>
    /// A region of a texture (Unity API): only its name, the texture's.
    /// </summary>
    public sealed class Sprite : Object
    {
        #region Members

        private Sprite()
        {
        }

        /// <summary>Makes a sprite from a region of a texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            if (texture != null)
                sprite.name = texture.name;
            return sprite;
        }

        #endregion
    }
}
