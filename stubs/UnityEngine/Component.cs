// Stand-in for the Unity engine (UnityEngine.Component): base of everything attached to a GameObject.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Something attached to a GameObject (Unity API). Its name is the GameObject's name; lookups forward to
    /// the GameObject.
    /// </summary>
    public class Component : Object
    {
        #region Fields

        /// <summary>The GameObject a component is being constructed for (so constructors can see gameObject).</summary>
        [ThreadStatic]
        internal static GameObject _constructingFor;

        /// <summary>The GameObject this component is attached to.</summary>
        internal GameObject _gameObject;

        #endregion

        #region Construction

        /// <summary>Creates a component; use GameObject.AddComponent rather than this.</summary>
        public Component()
        {
            _gameObject = _constructingFor;
        }

        #endregion

        #region Properties

        /// <summary>The GameObject this component is attached to.</summary>
        public GameObject gameObject { get { return _gameObject; } }

        /// <summary>The Transform of the GameObject.</summary>
        public Transform transform { get { return (object)_gameObject == null ? null : _gameObject.transform; } }

        /// <inheritdoc/>
        internal override string GetName()
        {
            return (object)_gameObject == null ? base.GetName() : _gameObject.name;
        }

        /// <inheritdoc/>
        internal override void SetName(string value)
        {
            if ((object)_gameObject == null)
                base.SetName(value);
            else
                _gameObject.name = value;
        }

        #endregion

        #region Lookups

        /// <summary>First component of type T on the same GameObject (subclasses match), or null.</summary>
        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        /// <summary>Every component of type T on the same GameObject.</summary>
        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        /// <summary>First component of type T on the GameObject or its children.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        #endregion

        #region Lifecycle (engine side)

        /// <summary>Brings the component in line with its active/enabled state (scripts get their messages).</summary>
        internal virtual void RefreshLifecycle()
        {
        }

        /// <summary>First step of destruction: OnDisable and stopping (scripts, audio).</summary>
        internal virtual void BeforeDestroy()
        {
        }

        /// <summary>Second step of destruction: OnDestroy for scripts that were awake.</summary>
        internal virtual void OnDestroyMessage()
        {
        }

        /// <summary>Destroys this component alone; the Transform cannot be destroyed.</summary>
        internal void DestroyComponent()
        {
            if (this is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead");
                return;
            }
            BeforeDestroy();
            OnDestroyMessage();
            _isDestroyed = true;
            if ((object)_gameObject != null)
                _gameObject._components.RemoveAll(c => ReferenceEquals(c, this));
        }

        #endregion
    }
}
