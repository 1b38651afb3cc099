// Stand-in for the Unity engine (UnityEngine.GUI, UnityEngine.GUIStyle): immediate-mode buttons for OnGUI code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Style of an immediate-mode control (Unity API): a name and a font size.
    /// </summary>
    public class GUIStyle
    {
        #region Fields

        private string _name = "";
        private int _fontSize;

        #endregion

        #region Members

        /// <summary>An empty style.</summary>
        public GUIStyle()
        {
        }

        /// <summary>A copy of another style.</summary>
        public GUIStyle(GUIStyle other)
        {
            if (other != null)
            {
                _name = other._name;
                _fontSize = other._fontSize;
            }
        }

        /// <summary>Font size in pixels.</summary>
        public int fontSize { get { return _fontSize; } set { _fontSize = value; } }

        /// <summary>The built-in style of that name (e.g. "button").</summary>
        public static implicit operator GUIStyle(string str)
        {
            GUIStyle style = new GUIStyle();
            style._name = str;
            return style;
        }

        #endregion
    }

    /// <summary>
    /// Immediate-mode controls drawn from OnGUI (Unity API). OnGUI runs once per frame, after LateUpdate.
    /// GUI rectangles have their origin at the top-left. A button returns true in the frame the mouse button is
    /// released over it.
    /// </summary>
    public static class GUI
    {
        #region Fields

        private static readonly List<KeyValuePair<string, Rect>> _buttons = new List<KeyValuePair<string, Rect>>();

        #endregion

        #region Members

        /// <summary>A button; true in the frame it is clicked.</summary>
        public static bool Button(Rect position, string text)
        {
            return Button(position, text, "button");
        }

        /// <summary>A button; true in the frame it is clicked.</summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect onScreen = new Rect(position.x, Screen.height - position.y - position.height, position.width, position.height);
            _buttons.Add(new KeyValuePair<string, Rect>(text, onScreen));
            return Input.GetMouseButtonUp(0) && onScreen.Contains(Input.mousePosition);
        }

        /// <summary>
        /// Stand-in only: the buttons drawn by OnGUI in the last frame, as (text, rectangle in screen pixels with
        /// the origin at the bottom-left, like Input.mousePosition), so the host can show and tap them.
        /// </summary>
        public static IList<KeyValuePair<string, Rect>> DrawnButtons
        {
            get { return _buttons.AsReadOnly(); }
        }

        #endregion

        #region Engine side

        /// <summary>Forgets the buttons of the previous frame.</summary>
        internal static void BeginFrame()
        {
            _buttons.Clear();
        }

        /// <summary>Forgets every button.</summary>
        internal static void ResetStub()
        {
            _buttons.Clear();
        }

        #endregion
    }
}
