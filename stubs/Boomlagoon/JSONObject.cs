// Stand-in for Boomlagoon JSON (Boomlagoon.JSON.JSONObject): a JSON object with keys in insertion order.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// A JSON object: keys in insertion order, values held by reference. Supports collection initializers
    /// (<c>new JSONObject { {"id", id}, {"depth", 3} }</c>).
    /// </summary>
    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        #region Fields & Properties
        private readonly OrderedDictionary<string, JSONValue> _values = new OrderedDictionary<string, JSONValue>();

        /// <summary>
        /// The value stored under <paramref name="key"/>, or null when the key is missing.
        /// </summary>
        public JSONValue this[string key]
        {
            get
            {
                JSONValue value;
                return _values.TryGetValue(key, out value) ? value : null;
            }
        }
        #endregion

        #region Editing
        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/>; an existing key is overwritten in place.
        /// </summary>
        public void Add(string key, JSONValue value)
        {
            _values[key] = value;
        }
        #endregion

        #region Enumeration
        /// <summary>
        /// The key/value pairs in insertion order.
        /// </summary>
        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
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
        /// Compact JSON text, e.g. <c>{"id":"x","depth":4}</c>.
        /// </summary>
        public override string ToString()
        {
            return JSONValue.Write(WriteTo);
        }

        /// <summary>
        /// Writes this object with <paramref name="writer"/>.
        /// </summary>
        internal void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (var pair in _values)
            {
                writer.WritePropertyName(pair.Key);
                if (pair.Value == null)
                {
                    writer.WriteNullValue();
                }
                else
                {
                    pair.Value.WriteTo(writer);
                }
            }
            writer.WriteEndObject();
        }
        #endregion
    }
}
