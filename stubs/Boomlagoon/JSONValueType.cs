// Stand-in for Boomlagoon JSON (Boomlagoon.JSON.JSONValueType): the kind of value a JSONValue holds.

namespace Boomlagoon.JSON
{
    /// <summary>
    /// The kind of value a <see cref="JSONValue"/> holds.
    /// </summary>
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
