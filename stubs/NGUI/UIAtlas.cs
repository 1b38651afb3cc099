// Stand-in for NGUI (UIAtlas): a sprite sheet; only its material is kept.
using UnityEngine;

namespace NGUI.Scripts.UI
{
    /// <summary>
    /// Stand-in for NGUI's atlas: holds the material whose texture the sprites come from.
    /// </summary>
    public class UIAtlas : MonoBehaviour
    {
        #region Fields & Properties
        private Material _spriteMaterial;

        /// <summary>
        /// The atlas material (made on first use, never null); its mainTexture starts out null.
        /// </summary>
        public Material spriteMaterial
        {
            get
            {
                if (_spriteMaterial == null)
                {
                    _spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
                }
                return _spriteMaterial;
            }
        }
        #endregion
    }
}
