// Stand-in for the Unity engine (UnityEngine.Font): a font known by name only.
namespace UnityEngine
{
    /// <summary>
    /// Font (Unity API): a name only.
    /// </summary>
    public sealed class Font : Object
    {
        #region Construction

        /// <summary>Creates a font with a name.</summary>
        public Font(string name)
        {
            this.name = name;
        }

        #endregion
    }
}
