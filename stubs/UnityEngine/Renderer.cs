// Stand-in for the Unity engine (UnityEngine.Renderer, MeshRenderer, SpriteRenderer): hold state only; nothing
// is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Something that draws (Unity API). Holds its material only.
    /// </summary>
    public class Renderer : Component
    {
        #region Fields

        private Material _material;

        #endregion

        #region Members

        /// <summary>The renderer's own material (made on first use).</summary>
        public Material material
        {
            get
            {
                if (_material == null)
                    _material = new Material((Shader)null);
                return _material;
            }
            set { _material = value; }
        }

        #endregion
    }

    /// <summary>
    /// Renderer of a 3D mesh (Unity API; state only).
    /// </summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// Renderer of a sprite (Unity API; state only): colour white by default.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        #region Fields

        private Color _color = Color.white;

        #endregion

        #region Members

        /// <summary>Tint colour.</summary>
        public Color color { get { return _color; } set { _color = value; } }

        #endregion
    }
}
