// Stand-in for NGUI (UITexture): a widget showing a whole texture through a material.
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.UI
{
    /// <summary>
    /// Stand-in for NGUI's texture widget: keeps the texture shown and a material (made on first use).
    /// </summary>
    public class UITexture : UIWidget
    {
        #region Fields & Properties
        private Texture _mainTexture;
        private Material _material;

        /// <summary>
        /// The texture shown (may be null).
        /// </summary>
        public Texture mainTexture
        {
            get { return _mainTexture; }
            set { _mainTexture = value; }
        }

        /// <summary>
        /// The material the texture is drawn with; never null.
        /// </summary>
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material(Shader.Find("Unlit/Transparent Colored"));
                }
                return _material;
            }
        }
        #endregion
    }
}
