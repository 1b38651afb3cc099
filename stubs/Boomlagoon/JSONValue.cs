// Stand-in for Boomlagoon JSON (Boomlagoon.JSON.JSONValue): one JSON value; parsing and writing are
// handed on to System.Text.Json.
using System;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    /// <summary>
    /// One JSON value: a string, number, object, array, boolean or null. A class, so values are shared by
    /// reference: changing <see cref="Array"/> on a value held in a parsed tree changes that tree.
    /// </summary>
    public class JSONValue
    {
        #region Fields & Properties
        private static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions
        {
            Indented = false,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private JSONArray _array;

        /// <summary>
        /// The kind of value held.
        /// </summary>
        public JSONValueType Type { get; private set; }

        /// <summary>
        /// The string, when <see cref="Type"/> is String (may be null; written as "").
        /// </summary>
        public string Str { get; set; }

        /// <summary>
        /// The number, when <see cref="Type"/> is Number.
        /// </summary>
        public double Number { get; set; }

        /// <summary>
        /// The object, when <see cref="Type"/> is Object (the very instance, not a copy).
        /// </summary>
        public JSONObject Obj { get; set; }

        /// <summary>
        /// The array, when <see cref="Type"/> is Array (the very instance, not a copy). Setting it makes
        /// this value an array.
        /// </summary>
        public JSONArray Array
        {
            get { return _array; }
            set
            {
                _array = value;
                Type = JSONValueType.Array;
            }
        }

        /// <summary>
        /// The boolean, when <see cref="Type"/> is Boolean.
        /// </summary>
        public bool Boolean { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// A value of the given kind holding its default (used for JSON null).
        /// </summary>
        public JSONValue(JSONValueType type)
        {
            Type = type;
        }

        /// <summary>
        /// A string value.
        /// </summary>
        public JSONValue(string str)
        {
            Type = JSONValueType.String;
            Str = str;
        }

        /// <summary>
        /// A number value.
        /// </summary>
        public JSONValue(double number)
        {
            Type = JSONValueType.Number;
            Number = number;
        }

        /// <summary>
        /// An object value wrapping <paramref name="obj"/> without copying it.
        /// </summary>
        public JSONValue(JSONObject obj)
        {
            Type = JSONValueType.Object;
            Obj = obj;
        }

        /// <summary>
        /// An array value wrapping <paramref name="array"/> without copying it.
        /// </summary>
        public JSONValue(JSONArray array)
        {
            Array = array;
        }

        /// <summary>
        /// A boolean value.
        /// </summary>
        public JSONValue(bool boolean)
        {
            Type = JSONValueType.Boolean;
            Boolean = boolean;
        }
        #endregion

        #region Conversions
        /// <summary>
        /// Wraps a string.
        /// </summary>
        public static implicit operator JSONValue(string str)
        {
            return new JSONValue(str);
        }

        /// <summary>
        /// Wraps a number (ints and floats widen to double).
        /// </summary>
        public static implicit operator JSONValue(double number)
        {
            return new JSONValue(number);
        }

        /// <summary>
        /// Wraps an object without copying it.
        /// </summary>
        public static implicit operator JSONValue(JSONObject obj)
        {
            return new JSONValue(obj);
        }

        /// <summary>
        /// Wraps an array without copying it.
        /// </summary>
        public static implicit operator JSONValue(JSONArray array)
        {
            return new JSONValue(array);
        }
        #endregion

        #region Text
        /// <summary>
        /// Compact JSON text: no spaces, keys in insertion order, numbers in the invariant culture with
        /// round-trip precision, a null string written as "".
        /// </summary>
        public override string ToString()
        {
            return Write(WriteTo);
        }

        /// <summary>
        /// Writes this value with <paramref name="writer"/>.
        /// </summary>
        internal void WriteTo(Utf8JsonWriter writer)
        {
            switch (Type)
            {
                case JSONValueType.String:
                    writer.WriteStringValue(Str ?? String.Empty);
                    break;
                case JSONValueType.Number:
                    writer.WriteNumberValue(Number);
                    break;
                case JSONValueType.Object:
                    Obj.WriteTo(writer);
                    break;
                case JSONValueType.Array:
                    Array.WriteTo(writer);
                    break;
                case JSONValueType.Boolean:
                    writer.WriteBooleanValue(Boolean);
                    break;
                default:
                    writer.WriteNullValue();
                    break;
            }
        }

        /// <summary>
        /// Runs <paramref name="write"/> on a compact writer and returns the text written.
        /// </summary>
        internal static string Write(Action<Utf8JsonWriter> write)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, WriterOptions))
                {
                    write(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Parses <paramref name="json"/>; on invalid text logs an error and returns null, as Boomlagoon does.
        /// </summary>
        internal static JSONValue Parse(string json)
        {
            try
            {
                using (var document = JsonDocument.Parse(json))
                {
                    return FromElement(document.RootElement);
                }
            }
            catch (JsonException e)
            {
                UnityEngine.Debug.LogError("JSON parse failed: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds the value tree of a parsed element.
        /// </summary>
        private static JSONValue FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.String:
                    return new JSONValue(element.GetString());
                case JsonValueKind.Number:
                    return new JSONValue(element.GetDouble());
                case JsonValueKind.True:
                    return new JSONValue(true);
                case JsonValueKind.False:
                    return new JSONValue(false);
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (var property in element.EnumerateObject())
                    {
                        obj.Add(property.Name, FromElement(property.Value));
                    }
                    return new JSONValue(obj);
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (var item in element.EnumerateArray())
                    {
                        array.Add(FromElement(item));
                    }
                    return new JSONValue(array);
                default:
                    return new JSONValue(JSONValueType.Null);
            }
        }
        #endregion
    }
}
