// Stand-in for the Unity engine's script attributes (UnityEngine.SerializeField, CreateAssetMenu): markers only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Serializes a private field (Unity API). The host also fills such fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Adds a ScriptableObject type to the editor's Create menu (Unity API; marker only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        /// <summary>Default file name.</summary>
        public string fileName { get; set; }

        /// <summary>Menu path.</summary>
        public string menuName { get; set; }

        /// <summary>Menu order.</summary>
        public int order { get; set; }
    }
}
