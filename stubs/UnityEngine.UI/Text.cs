// Stand-in for the Unity engine's UI (UnityEngine.UI.Text): a text label holding its state only.
namespace UnityEngine.UI
{
    /// <summary>
    /// UI text label (Unity API; state only; Unity's Graphic base classes are left out).
    /// </summary>
    public class Text : MonoBehaviour
    {
        #region Fields

        private string _text = "";
        private Color _color = Color.white;
        private int _fontSize = 14;

        #endregion

        #region Members

        /// <summary>The text shown.</summary>
        public string text { get { return _text; } set { _text = value; } }

        /// <summary>Text colour.</summary>
        public Color color { get { return _color; } set { _color = value; } }

        /// <summary>Font size.</summary>
        public int fontSize { get { return _fontSize; } set { _fontSize = value; } }

        #endregion
    }
}
