// Stand-in for the Unity engine: how Unity finds and calls script messages (Awake, Update, SendMessage...) by
// reflection. Internal helper, not Unity API.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Finds message methods by name on a script type and its base classes (public or not), and calls them the
    /// way Unity does: an exception is logged (Debug.LogException) and the frame goes on.
    /// </summary>
    internal static class EngineMessages
    {
        #region Types

        /// <summary>The lifecycle message methods a type declares (null when absent).</summary>
        internal sealed class MessageSet
        {
            public MethodInfo Awake;
            public MethodInfo OnEnable;
            public MethodInfo Start;
            public MethodInfo Update;
            public MethodInfo LateUpdate;
            public MethodInfo OnGUI;
            public MethodInfo OnDisable;
            public MethodInfo OnDestroy;
        }

        #endregion

        #region Fields

        private const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, MessageSet> _sets = new Dictionary<Type, MessageSet>();
        private static readonly Dictionary<string, List<MethodInfo>> _candidates = new Dictionary<string, List<MethodInfo>>();

        #endregion

        #region Lookup

        /// <summary>The message methods of a script (MonoBehaviour or ScriptableObject) type, cached.</summary>
        internal static MessageSet For(Type type)
        {
            lock (_sets)
            {
                MessageSet set;
                if (!_sets.TryGetValue(type, out set))
                {
                    set = new MessageSet
                    {
                        Awake = FindParameterless(type, "Awake"),
                        OnEnable = FindParameterless(type, "OnEnable"),
                        Start = FindParameterless(type, "Start"),
                        Update = FindParameterless(type, "Update"),
                        LateUpdate = FindParameterless(type, "LateUpdate"),
                        OnGUI = FindParameterless(type, "OnGUI"),
                        OnDisable = FindParameterless(type, "OnDisable"),
                        OnDestroy = FindParameterless(type, "OnDestroy"),
                    };
                    _sets[type] = set;
                }
                return set;
            }
        }

        /// <summary>The most derived parameterless method with that name, below the engine's base classes.</summary>
        private static MethodInfo FindParameterless(Type type, string name)
        {
            foreach (MethodInfo method in Candidates(type, name))
            {
                if (method.GetParameters().Length == 0)
                    return method;
            }
            return null;
        }

        /// <summary>Methods named name with at most one parameter, most derived first.</summary>
        private static List<MethodInfo> Candidates(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + "|" + name;
            lock (_candidates)
            {
                List<MethodInfo> found;
                if (_candidates.TryGetValue(key, out found))
                    return found;
                found = new List<MethodInfo>();
                for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(DeclaredInstance))
                    {
                        if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1)
                            found.Add(method);
                    }
                }
                _candidates[key] = found;
                return found;
            }
        }

        private static bool IsEngineBase(Type type)
        {
            return type == typeof(MonoBehaviour) || type == typeof(ScriptableObject) || type == typeof(Behaviour)
                || type == typeof(Component) || type == typeof(Object) || type == typeof(object);
        }

        #endregion

        #region Calls

        /// <summary>Calls a message method (no-op when null); exceptions are logged, the result is returned.</summary>
        internal static object Call(object target, MethodInfo method, params object[] args)
        {
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, args != null && args.Length > 0 ? args : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>
        /// SendMessage to one script: a one-parameter method that accepts value is preferred, else a parameterless
        /// one. Returns true when a method was found.
        /// </summary>
        internal static bool Send(MonoBehaviour target, string name, object value)
        {
            MethodInfo withoutParameter = null;
            MethodInfo withParameter = null;
            foreach (MethodInfo method in Candidates(target.GetType(), name))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 0)
                {
                    if (withoutParameter == null)
                        withoutParameter = method;
                    continue;
                }
                Type parameterType = parameters[0].ParameterType;
                bool accepts = value == null
                    ? !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null
                    : parameterType.IsInstanceOfType(value);
                if (accepts && withParameter == null)
                    withParameter = method;
            }
            if (withParameter != null && (value != null || withoutParameter == null))
            {
                Call(target, withParameter, new object[] { value });
                return true;
            }
            if (withoutParameter != null)
            {
                Call(target, withoutParameter);
                return true;
            }
            return false;
        }

        #endregion
    }
}
