// Stand-in for the Unity engine (UnityEngine.TextAsset): text loaded from a Resources file.
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Text file asset (Unity API).
    /// </summary>
    public class TextAsset : Object
    {
        #region Fields

        private readonly byte[] _bytes;

        #endregion

        #region Construction

        /// <summary>A text asset holding the text.</summary>
        public TextAsset(string text)
            : this(Encoding.UTF8.GetBytes(text ?? ""))
        {
        }

        /// <summary>A text asset holding raw bytes.</summary>
        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        #endregion

        #region Members

        /// <summary>The content as UTF-8 text (a leading byte-order mark is dropped).</summary>
        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        /// <summary>The text.</summary>
        public override string ToString()
        {
            return text;
        }

        #endregion
    }
}
