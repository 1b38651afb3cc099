// Stand-in for NGUI (UILabel): a widget showing text.
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.UI
{
    /// <summary>
    /// Stand-in for NGUI's label: keeps the text, the effect style and the font.
    /// </summary>
    public class UILabel : UIWidget
    {
        #region Types
        /// <summary>
        /// The effect drawn around the glyphs.
        /// </summary>
        public enum Effect
        {
            None,
            Shadow,
            Outline,
            Outline8
        }
        #endregion

        #region Fields & Properties
        private string _text = "";
        private Effect _effectStyle = Effect.None;
        private Object _font;

        /// <summary>
        /// The text shown.
        /// </summary>
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// The effect drawn around the glyphs.
        /// </summary>
        public Effect effectStyle
        {
            get { return _effectStyle; }
            set { _effectStyle = value; }
        }

        /// <summary>
        /// The font (a bitmap font or a dynamic Font; NGUI's spelling).
        /// </summary>
        public Object ambigiousFont
        {
            get { return _font; }
            set { _font = value; }
        }
        #endregion
    }
}
