// Stand-in for NGUI (UISprite): a widget showing a named sprite of an atlas.
using NGUI.Scripts.Internal;

namespace NGUI.Scripts.UI
{
    /// <summary>
    /// Stand-in for NGUI's sprite: keeps the atlas and the sprite name.
    /// </summary>
    public class UISprite : UIWidget
    {
        #region Fields & Properties
        private UIAtlas _atlas;
        private string _spriteName;

        /// <summary>
        /// The atlas the sprite comes from.
        /// </summary>
        public UIAtlas atlas
        {
            get { return _atlas; }
            set { _atlas = value; }
        }

        /// <summary>
        /// The name of the sprite shown.
        /// </summary>
        public string spriteName
        {
            get { return _spriteName; }
            set { _spriteName = value; }
        }
        #endregion
    }
}
