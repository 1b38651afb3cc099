// Stand-in for the Unity engine (UnityEngine.GameObject): named object holding components in a Transform
// hierarchy; activation drives Awake/OnEnable/OnDisable of its scripts.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Scene object (Unity API). Always has a <see cref="Transform"/>. Made active; SetActive(true) on a never
    /// active object runs Awake then OnEnable of its scripts inside the call; SetActive(false) runs OnDisable
    /// and stops their coroutines.
    /// </summary>
    public sealed class GameObject : Object
    {
        #region Fields

        /// <summary>Components in the order they were added; the Transform is first.</summary>
        internal readonly List<Component> _components = new List<Component>();

        private Transform _transform;
        private bool _activeSelf = true;
        private string _tag = "Untagged";
        private int _layer;

        /// <summary>Set on prefab roots registered as assets: the hierarchy is then outside the scene.</summary>
        internal bool _isAsset;

        #endregion

        #region Construction

        /// <summary>Creates an active, empty object.</summary>
        public GameObject(string name)
            : this(name, true)
        {
        }

        /// <summary>Creates an object with a Transform, registered in the scene.</summary>
        internal GameObject(string name, bool active)
        {
            this.name = name;
            _activeSelf = active;
            _transform = (Transform)CreateComponent(typeof(Transform));
            EngineStub.Register(this);
        }

        #endregion

        #region Properties

        /// <summary>The object's Transform.</summary>
        public Transform transform { get { return _transform; } }

        /// <summary>The object itself.</summary>
        public GameObject gameObject { get { return this; } }

        /// <summary>The object's own active flag.</summary>
        public bool activeSelf { get { return _activeSelf; } }

        /// <summary>True when this object and all its parents are active (and it is not a prefab asset).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _isDestroyed)
                    return false;
                Transform parent = _transform.parent;
                if ((object)parent == null)
                    return !_isAsset;
                return parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Tag ("Untagged" by default; "MainCamera" marks Camera.main).</summary>
        public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }

        /// <summary>Layer number (0..31).</summary>
        public int layer { get { return _layer; } set { _layer = value; } }

        /// <summary>The (single) scene.</summary>
        public Scene scene { get { return new Scene(); } }

        #endregion

        #region Activation

        /// <summary>Activates or deactivates the object; scripts get Awake/OnEnable or OnDisable inside the call.</summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value || _isDestroyed)
                return;
            _activeSelf = value;
            RefreshTree();
        }

        /// <summary>True when the tag equals tag.</summary>
        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        /// <summary>Brings every script of this object and its children in line with their active state.</summary>
        internal void RefreshTree()
        {
            if (_isDestroyed)
                return;
            foreach (Component component in _components.ToArray())
                component.RefreshLifecycle();
            foreach (Transform child in _transform._children.ToArray())
                child.gameObject.RefreshTree();
        }

        /// <summary>Sets the active flag without running any message (used while cloning).</summary>
        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        #endregion

        #region Components

        /// <summary>Adds a component; a script's Awake and OnEnable run inside the call when the object is active.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component of the given type (see <see cref="AddComponent{T}"/>).</summary>
        public Component AddComponent(Type componentType)
        {
            if (_isDestroyed)
                return null;
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type");
                return null;
            }
            if (componentType == typeof(Transform))
                return _transform;
            Component component = CreateComponent(componentType);
            component.RefreshLifecycle();
            return component;
        }

        /// <summary>Constructs a component on this object without running any message.</summary>
        internal Component CreateComponent(Type componentType)
        {
            GameObject saved = Component._constructingFor;
            Component._constructingFor = this;
            Component component;
            try
            {
                component = (Component)Activator.CreateInstance(componentType, true);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                Component._constructingFor = saved;
            }
            component._gameObject = this;
            _components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if ((object)behaviour != null)
                EngineStub.Register(behaviour);
            return component;
        }

        /// <summary>First component of type T (subclasses and interfaces match), or null.</summary>
        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T && !component._isDestroyed)
                    return (T)(object)component;
            }
            return default(T);
        }

        /// <summary>First component of the given type, or null.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component component in _components)
            {
                if (type.IsInstanceOfType(component) && !component._isDestroyed)
                    return component;
            }
            return null;
        }

        /// <summary>Every component of type T on this object.</summary>
        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in _components)
            {
                if (component is T && !component._isDestroyed)
                    found.Add((T)(object)component);
            }
            return found.ToArray();
        }

        /// <summary>First component of type T on this object or its children (active ones only, by default).</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Components of type T on this object and all its children (active ones only, by default).</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in _transform._children)
                child.gameObject.CollectInChildren(found, includeInactive);
        }

        #endregion

        #region Messages

        /// <summary>Calls the method on every script of this (active) object; an error is logged if none has it.</summary>
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        /// <summary>Calls the method with value on every script of this (active) object.</summary>
        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// Calls the method (public or not, also declared on base classes; no parameter or one taking value) on
        /// every script of this object, enabled or not. Inactive objects get nothing.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (Component component in _components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if ((object)behaviour != null && !behaviour._isDestroyed)
                    received |= EngineMessages.Send(behaviour, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        #endregion

        #region Find

        /// <summary>
        /// First active object with that name (or "parent/child" path), or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (name == null)
                return null;
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject candidate in EngineStub.AllObjects)
            {
                if (!candidate.activeInHierarchy || candidate.name != parts[parts.Length - 1])
                    continue;
                Transform t = candidate._transform;
                bool matches = true;
                for (int i = parts.Length - 2; i >= 0 && matches; i--)
                {
                    t = t.parent;
                    matches = (object)t != null && t.name == parts[i];
                }
                if (matches && name.StartsWith("/") && (object)t.parent != null)
                    matches = false;
                if (matches)
                    return candidate;
            }
            return null;
        }

        #endregion

        #region Destroy

        /// <summary>Destroys this object and its children now: OnDisable of all, then OnDestroy of all.</summary>
        internal void DestroyTree()
        {
            List<GameObject> all = new List<GameObject>();
            CollectTree(all);
            foreach (GameObject gameObject in all)
            {
                foreach (Component component in gameObject._components.ToArray())
                    component.BeforeDestroy();
            }
            foreach (GameObject gameObject in all)
            {
                foreach (Component component in gameObject._components.ToArray())
                    component.OnDestroyMessage();
            }
            Transform parent = _transform.parent;
            if ((object)parent != null)
                parent._children.RemoveAll(t => ReferenceEquals(t, _transform));
            foreach (GameObject gameObject in all)
            {
                foreach (Component component in gameObject._components)
                    component._isDestroyed = true;
                gameObject._isDestroyed = true;
            }
        }

        private void CollectTree(List<GameObject> all)
        {
            all.Add(this);
            foreach (Transform child in _transform._children)
                child.gameObject.CollectTree(all);
        }

        #endregion
    }
}
