// Stand-in for the Unity engine: what Object.Instantiate does (deep clone of a GameObject hierarchy with its
// components, references inside the hierarchy remapped onto the clones). Internal helper, not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Clones objects for Object.Instantiate. Every instance field of each component is copied (private and
    /// base-class fields too; [NonSerialized] fields and delegates/events are left as the constructor made them).
    /// References to objects or components inside the original hierarchy point at their clones, also inside
    /// arrays, List&lt;T&gt; and [Serializable] plain classes (which are copied).
    /// </summary>
    internal static class EngineCloner
    {
        #region Fields

        private const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        #endregion

        #region Instantiate

        /// <summary>
        /// Clones original. The clone is a root at the original's world pose. Awake/OnEnable of active clones run
        /// before returning.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            if ((object)original == null || original._isDestroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceObject = original as GameObject;
            Component sourceComponent = original as Component;
            if ((object)sourceComponent != null)
                sourceObject = sourceComponent.gameObject;
            if ((object)sourceObject != null)
                return CloneHierarchy(original, sourceObject);

            ScriptableObject sourceAsset = original as ScriptableObject;
            if ((object)sourceAsset != null)
            {
                ScriptableObject copy = ScriptableObject.CreateSilently(sourceAsset.GetType());
                CopyFields(sourceAsset, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.name = sourceAsset.name + "(Clone)";
                copy.SendCreationMessages();
                return copy;
            }
            Object clone = original.CloneAsset();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        private static Object CloneHierarchy(Object original, GameObject source)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> components = new List<KeyValuePair<Component, Component>>();
            List<KeyValuePair<GameObject, GameObject>> objects = new List<KeyValuePair<GameObject, GameObject>>();
            GameObject root = CloneTree(source, map, components, objects);
            root.name = source.name + "(Clone)";

            foreach (KeyValuePair<Component, Component> pair in components)
            {
                CopyFields(pair.Key, pair.Value, map);
                Behaviour sourceBehaviour = pair.Key as Behaviour;
                if ((object)sourceBehaviour != null)
                    ((Behaviour)pair.Value)._isEnabled = sourceBehaviour._isEnabled;
            }

            Transform clone = root.transform;
            Transform sourceTransform = source.transform;
            clone.localPosition = sourceTransform.position;
            clone.localEulerAngles = sourceTransform.eulerAngles;

            foreach (KeyValuePair<GameObject, GameObject> pair in objects)
                pair.Value.SetActiveSilently(pair.Key.activeSelf);
            root.RefreshTree();
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map,
            List<KeyValuePair<Component, Component>> components, List<KeyValuePair<GameObject, GameObject>> objects)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.transform.CopyLocalFrom(source.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;
            objects.Add(new KeyValuePair<GameObject, GameObject>(source, clone));
            foreach (Component component in source._components)
            {
                if (component is Transform || component._isDestroyed)
                    continue;
                Component copy = clone.CreateComponent(component.GetType());
                map[component] = copy;
                components.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            foreach (Transform child in source.transform._children)
            {
                if (child.gameObject._isDestroyed)
                    continue;
                GameObject childClone = CloneTree(child.gameObject, map, components, objects);
                childClone.transform.Attach(clone.transform);
            }
            return clone;
        }

        #endregion

        #region Field copy

        /// <summary>Copies the fields declared below the engine's base classes from source to target.</summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type type = source.GetType(); type != null && !IsEngineBase(type); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(DeclaredInstance))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType))
                        continue;
                    // Every declared field is copied, including private fields without
                    // SerializeField and readonly ones. In this stub the clone gets those values,
                    // unlike Unity, whose Instantiate copies only the fields its serializer
                    // handles and leaves the rest as the clone's constructor and initializers set
                    // them.
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        private static bool IsEngineBase(Type type)
        {
            return type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component)
                || type == typeof(Transform) || type == typeof(ScriptableObject) || type == typeof(Object) || type == typeof(object);
        }

        /// <summary>The value for the clone: remapped engine objects, rebuilt arrays and lists, copied plain data.</summary>
        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            object mapped;
            Object engineObject = value as Object;
            if ((object)engineObject != null)
                return map.TryGetValue(engineObject, out mapped) ? mapped : engineObject;
            Type type = value.GetType();
            if (type.IsValueType || value is string || value is Delegate)
                return value;
            if (map.TryGetValue(value, out mapped))
                return mapped;
            if (type.IsArray)
            {
                Array array = (Array)value;
                if (array.Rank != 1)
                    return value;
                Array arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                return arrayCopy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList listCopy = (IList)Activator.CreateInstance(type);
                map[value] = listCopy;
                foreach (object item in (IList)value)
                    listCopy.Add(CopyValue(item, map));
                return listCopy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && (type.Namespace == null || !type.Namespace.StartsWith("System")))
            {
                object plainCopy = RuntimeHelpers.GetUninitializedObject(type);
                // Because map records each copied object, a plain [Serializable] object reached
                // through two fields stays one shared object in the clone. Unity's serializer
                // stores such objects by value, so without SerializeReference its clone gets
                // separate copies.
                map[value] = plainCopy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(DeclaredInstance))
                    {
                        object fieldValue = field.GetValue(value);
                        field.SetValue(plainCopy, fieldValue is Delegate ? null : CopyValue(fieldValue, map));
                    }
                }
                return plainCopy;
            }
            // Multi-dimensional arrays (returned earlier), dictionaries and classes without
            // [Serializable] end up as the same instance in original and clone in this stub. Unity
            // does not serialize these, so its clone keeps whatever its own initializers made.
            return value;
        }

        #endregion
    }
}
