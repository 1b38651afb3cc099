// Stand-in for the Unity engine (UnityEngine.ScriptableObject): data object not attached to a GameObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Data object that lives outside the scene (Unity API). CreateInstance runs its Awake and OnEnable;
    /// Destroy runs OnDisable and OnDestroy.
    /// </summary>
    public class ScriptableObject : Object
    {
        #region Construction

        /// <summary>Creates an instance of T (Awake and OnEnable run inside the call).</summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>Creates an instance of the given type (Awake and OnEnable run inside the call).</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = CreateSilently(type);
            instance.SendCreationMessages();
            return instance;
        }

        /// <summary>Constructs and registers an instance without messages.</summary>
        internal static ScriptableObject CreateSilently(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineStub.Register(instance);
            return instance;
        }

        /// <summary>Runs Awake then OnEnable.</summary>
        internal void SendCreationMessages()
        {
            EngineMessages.MessageSet messages = EngineMessages.For(GetType());
            EngineMessages.Call(this, messages.Awake);
            EngineMessages.Call(this, messages.OnEnable);
        }

        /// <summary>Runs OnDisable and OnDestroy and marks the object destroyed.</summary>
        internal void DestroyAsset()
        {
            EngineMessages.MessageSet messages = EngineMessages.For(GetType());
            EngineMessages.Call(this, messages.OnDisable);
            EngineMessages.Call(this, messages.OnDestroy);
            _isDestroyed = true;
        }

        #endregion
    }
}
