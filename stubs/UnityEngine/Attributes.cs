// Stand-in for the Unity engine's script attributes (UnityEngine.SerializeField, CreateAssetMenu, Range, Header,
// Tooltip, HideInInspector, RequireComponent, ExecuteInEditMode, AddComponentMenu): markers only, except that
// AddComponent honours RequireComponent.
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
    /// Hides a field in the inspector (Unity API; marker only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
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

    /// <summary>
    /// Limits a number field to a range in the inspector (Unity API; marker only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>Lowest value.</summary>
        public readonly float min;

        /// <summary>Highest value.</summary>
        public readonly float max;

        /// <summary>Creates the range.</summary>
        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>
    /// Heading above a field in the inspector (Unity API; marker only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>The heading.</summary>
        public readonly string header;

        /// <summary>Creates the heading.</summary>
        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    /// <summary>
    /// Inspector tooltip of a field (Unity API; marker only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>The tooltip.</summary>
        public readonly string tooltip;

        /// <summary>Creates the tooltip.</summary>
        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    /// <summary>
    /// Components this one needs (Unity API): AddComponent adds them first when missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>First required type.</summary>
        public Type m_Type0;

        /// <summary>Second required type.</summary>
        public Type m_Type1;

        /// <summary>Third required type.</summary>
        public Type m_Type2;

        /// <summary>Requires one component type.</summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }

        /// <summary>Requires two component types.</summary>
        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
        }

        /// <summary>Requires three component types.</summary>
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            m_Type0 = requiredComponent;
            m_Type1 = requiredComponent2;
            m_Type2 = requiredComponent3;
        }
    }

    /// <summary>
    /// Runs a script in the editor too (Unity API; marker only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    /// <summary>
    /// Places a script in the editor's Add Component menu (Unity API; marker only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>The menu path.</summary>
        public AddComponentMenu(string menuName)
        {
        }
    }
}
