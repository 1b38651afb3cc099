// Stand-in for the Unity engine (UnityEngine.LayerMask): Unity's built-in layer names and numbers.
namespace UnityEngine
{
    /// <summary>
    /// Layer helpers (Unity API) with Unity's built-in layers: Default 0, TransparentFX 1, Ignore Raycast 2,
    /// Water 4, UI 5.
    /// </summary>
    public struct LayerMask
    {
        #region Fields

        private static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        private int _mask;

        #endregion

        #region Members

        /// <summary>Layer number of a built-in layer name, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < _names.Length; i++)
            {
                if (_names[i].Length > 0 && _names[i] == layerName)
                    return i;
            }
            return -1;
        }

        /// <summary>Mask as int.</summary>
        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        /// <summary>Int as mask.</summary>
        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask = new LayerMask();
            mask._mask = intVal;
            return mask;
        }

        #endregion
    }
}
