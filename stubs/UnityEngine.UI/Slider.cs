// Stand-in for the Unity engine's UI (UnityEngine.UI.Slider): a slider holding its value only.
namespace UnityEngine.UI
{
    /// <summary>
    /// UI slider (Unity API; state only; Unity's Selectable base class is left out). The value is kept within
    /// minValue..maxValue.
    /// </summary>
    public class Slider : MonoBehaviour
    {
        #region Fields

        private float _value;
        private float _minValue;
        private float _maxValue = 1f;

        #endregion

        #region Members

        /// <summary>Current value.</summary>
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, _minValue, _maxValue); } }

        /// <summary>Lowest value.</summary>
        public float minValue { get { return _minValue; } set { _minValue = value; } }

        /// <summary>Highest value.</summary>
        public float maxValue { get { return _maxValue; } set { _maxValue = value; } }

        #endregion
    }
}
