// Stand-in for Boomlagoon JSON (Boomlagoon.JSON.JSONArray): a JSON array; parsing is handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// A JSON array holding its values by reference. Supports collection initializers
    /// (<c>new JSONArray { x, y }</c>).
    /// </summary>
    public class JSONArray : IEnumerable<JSONValue>
    {
        #region Fields & Properties
        private readonly List<JSONValue> _values = new List<JSONValue>();

        /// <summary>
        /// The value at <paramref name="index"/>.
        /// </summary>
        public JSONValue this[int index]
        {
            get { return _values[index]; }
        }
        #endregion

        #region Parsing
        /// <summary>
        /// Parses a JSON array; invalid text logs an error and gives null; other JSON that is not an array gives null.
        /// </summary>
        public static JSONArray Parse(string json)
        {
            var value = JSONValue.Parse(json);
            return value == null ? null : value.Array;
        }
        #endregion

        #region Editing
        /// <summary>
        /// Appends <paramref name="value"/> (strings, numbers, objects and arrays convert implicitly).
        /// </summary>
        public void Add(JSONValue value)
        {
            _values.Add(value);
        }
        #endregion

        #region Enumeration
        /// <summary>
        /// The values in order (the stored instances themselves).
        /// </summary>
        public IEnumerator<JSONValue> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Text
        /// <summary>
        /// Compact JSON text, e.g. <c>[1.5,2,{"id":"x"}]</c>.
        /// </summary>
        public override string ToString()
        {
            return JSONValue.Write(WriteTo);
        }

        /// <summary>
        /// Writes this array with <paramref name="writer"/>.
        /// </summary>
        internal void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (var value in _values)
            {
                if (value == null)
                {
                    writer.WriteNullValue();
                }
                else
                {
                    value.WriteTo(writer);
                }
            }
            writer.WriteEndArray();
        }
        #endregion
    }
}
