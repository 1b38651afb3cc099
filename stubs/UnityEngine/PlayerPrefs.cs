// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): saved settings, in memory or, when the host asks, in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// Saved key/value settings (Unity API), kept in memory; EngineStub.Reset clears them. A key holds one type:
    /// reading it as another type gives the default. After <see cref="KeepInFile"/> they are also kept in a file:
    /// one line a key, "TYPE KEY VALUE" (TYPE int or string), with a backslash and a line feed in VALUE written
    /// as \\ and \n.
    /// </summary>
    public static class PlayerPrefs
    {
        #region Fields

        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private static string _path;

        #endregion

        #region Host API (stand-in only, not Unity API)

        /// <summary>
        /// Stand-in only: keeps the settings in the file at path from now on. Reads it when it exists; SetInt and
        /// SetString write it whenever they change a value. EngineStub.Reset goes back to memory only.
        /// </summary>
        public static void KeepInFile(string path)
        {
            _path = path;
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new[] { ' ' }, 3);
                string value = Unescape(parts[2]);
                _values[parts[1]] = parts[0] == "int"
                    ? (object)int.Parse(value, CultureInfo.InvariantCulture)
                    : value;
            }
        }

        /// <summary>Empties the settings and forgets the file.</summary>
        internal static void ResetStub()
        {
            _path = null;
            _values.Clear();
        }

        private static void Store(string key, object value)
        {
            object old;
            if (_values.TryGetValue(key, out old) && Equals(old, value))
            {
                return;
            }
            _values[key] = value;
            if (_path != null)
            {
                File.WriteAllLines(_path, _values.Select(pair => (pair.Value is int ? "int " : "string ")
                    + pair.Key + " " + Escape(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))));
            }
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            return Regex.Replace(text, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);
        }

        #endregion

        #region Members

        /// <summary>Stores an int.</summary>
        public static void SetInt(string key, int value)
        {
            Store(key, value);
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
            Store(key, value);
        }

        /// <summary>Reads a string (defaultValue when missing).</summary>
        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return _values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        #endregion
    }
}
