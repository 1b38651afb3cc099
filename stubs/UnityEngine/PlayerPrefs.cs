// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): saved settings kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Saved key/value settings (Unity API), kept in memory; EngineStub.Reset clears them. A key holds one type:
    /// reading it as another type gives the default.
    /// </summary>
    public static class PlayerPrefs
    {
        #region Fields

        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        #endregion

        #region Members

        /// <summary>Stores an int.</summary>
        public static void SetInt(string key, int value)
        {
            _values[key] = value;
        }

        /// <summary>Reads an int (defaultValue when missing).</summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        /// <summary>Stores a string.</summary>
        public static void SetString(string key, string value)
        {
            _values[key] = value;
        }

        /// <summary>Reads a string (defaultValue when missing).</summary>
        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return _values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        /// <summary>Removes every key.</summary>
        public static void DeleteAll()
        {
            _values.Clear();
        }

        #endregion
    }
}
