// Stand-in for NGUI (UIWidget): the base of sprites, textures and labels; keeps depth, colour and size.
using NGUI.Scripts.UI;
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    /// <summary>
    /// Stand-in for NGUI's widget: a rectangle of <see cref="width"/> by <see cref="height"/> pixels centred on
    /// its transform (pivot centre), drawn at <see cref="depth"/> in <see cref="color"/>. Nothing is drawn.
    /// </summary>
    public class UIWidget : MonoBehaviour
    {
        #region Fields & Properties
        private int _depth;
        private Color _color = Color.white;
        private int _width = 100;
        private int _height = 100;

        /// <summary>
        /// Drawing order; higher is on top (and is hit first by <see cref="UICamera"/>).
        /// </summary>
        public int depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        /// <summary>
        /// Tint colour; its alpha is <see cref="alpha"/>.
        /// </summary>
        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// Opacity: the same value as <c>color.a</c>.
        /// </summary>
        public float alpha
        {
            get { return _color.a; }
            set { _color.a = value; }
        }

        /// <summary>
        /// Width in pixels (local units); 100 by default.
        /// </summary>
        public int width
        {
            get { return _width; }
            set { _width = value; }
        }

        /// <summary>
        /// Height in pixels (local units); 100 by default.
        /// </summary>
        public int height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>
        /// The corners in world space, in NGUI's order: [0] bottom-left, [1] top-left, [2] top-right,
        /// [3] bottom-right. The local size times the transform's lossy scale, centred on its position.
        /// </summary>
        public Vector3[] worldCorners
        {
            get
            {
                var position = transform.position;
                var scale = transform.lossyScale;
                var halfWidth = _width * 0.5f * scale.x;
                var halfHeight = _height * 0.5f * scale.y;
                return new[]
                {
                    new Vector3(position.x - halfWidth, position.y - halfHeight, position.z),
                    new Vector3(position.x - halfWidth, position.y + halfHeight, position.z),
                    new Vector3(position.x + halfWidth, position.y + halfHeight, position.z),
                    new Vector3(position.x + halfWidth, position.y - halfHeight, position.z)
                };
            }
        }
        #endregion

        #region Layout
        /// <summary>
        /// The widget's rectangle in its own local space (centred on zero, without its transform position).
        /// </summary>
        public Bounds CalculateBounds()
        {
            return new Bounds(Vector3.zero, new Vector3(_width, _height, 0f));
        }

        /// <summary>
        /// NGUI sets the native size of the art here; the placeholder art has none, so the size is kept.
        /// </summary>
        public virtual void MakePixelPerfect()
        {
        }

        /// <summary>
        /// Returns the UIPanel on this object or its nearest parent, adding one to this object when there is none.
        /// </summary>
        public UIPanel CreatePanel()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var panel = t.GetComponent<UIPanel>();
                if (panel != null)
                {
                    return panel;
                }
            }
            return gameObject.AddComponent<UIPanel>();
        }
        #endregion
    }
}
