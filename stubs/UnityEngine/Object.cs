// Stand-in for the Unity engine (UnityEngine.Object): base of every engine object; destroyed objects equal null,
// Destroy is deferred to the end of the frame, Instantiate deep-clones.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base class of everything the engine owns (Unity API). A destroyed object compares equal to null
    /// (==, !=, Equals and the bool conversion all agree).
    /// </summary>
    public class Object
    {
        #region Fields

        private static int _lastInstanceId;
        private readonly int _instanceId;
        private string _name;

        /// <summary>Set once the object is destroyed; from then on it equals null.</summary>
        internal bool _isDestroyed;
        /// <summary>Destroy was called: the object gets no more messages this frame.</summary>
        internal bool _isDestroyPending;

        #endregion

        #region Construction

        /// <summary>Creates an object with a new instance id.</summary>
        public Object()
        {
            _instanceId = ++_lastInstanceId;
        }

        #endregion

        #region Properties

        /// <summary>Name of the object. On a component it is its GameObject's name.</summary>
        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        /// <summary>Reads the name (components forward to their GameObject).</summary>
        internal virtual string GetName()
        {
            return _name ?? "";
        }

        /// <summary>Writes the name (components forward to their GameObject).</summary>
        internal virtual void SetName(string value)
        {
            _name = value;
        }

        #endregion

        #region Destroy

        /// <summary>
        /// Destroys the object at the end of the current frame (after every Update, LateUpdate and end-of-frame
        /// coroutine). Until then it stays usable and != null. Null and already destroyed objects are ignored.
        /// </summary>
        public static void Destroy(Object obj)
        {
            EngineStub.QueueDestroy(obj);
        }

        /// <summary>Destroys the object at once (OnDisable and OnDestroy run inside the call).</summary>
        public static void DestroyImmediate(Object obj)
        {
            DestroyNow(obj);
        }

        /// <summary>Destroys an object now: GameObjects with their children, components alone, assets by flag.</summary>
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj._isDestroyed)
                return;
            GameObject gameObject = obj as GameObject;
            if ((object)gameObject != null)
            {
                gameObject.DestroyTree();
                return;
            }
            Component component = obj as Component;
            if ((object)component != null)
            {
                component.DestroyComponent();
                return;
            }
            ScriptableObject asset = obj as ScriptableObject;
            if ((object)asset != null)
            {
                asset.DestroyAsset();
                return;
            }
            obj._isDestroyed = true;
        }

        #endregion

        #region Instantiate

        /// <summary>
        /// Clones an object. A GameObject (or a component's GameObject) is cloned with its whole hierarchy;
        /// references inside the hierarchy point at the clones; Awake of active clones runs inside the call.
        /// The clone is a root object at the original's world position.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)EngineCloner.Instantiate(original);
        }

        /// <summary>Shallow copy used to clone plain assets (materials, textures...).</summary>
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy._isDestroyed = false;
            return copy;
        }

        #endregion

        #region Find

        /// <summary>First live component of type T on an active object, or null.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Every live component of type T on active objects (GameObjects themselves when T is GameObject).</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in EngineStub.AllObjects)
            {
                if (!gameObject.activeInHierarchy)
                    continue;
                T asGameObject = gameObject as T;
                if (asGameObject != null)
                    found.Add(asGameObject);
                foreach (Component component in gameObject._components)
                {
                    T match = component as T;
                    if ((object)match != null && !component._isDestroyed)
                        found.Add(match);
                }
            }
            return found.ToArray();
        }

        #endregion

        #region Equality

        /// <summary>True when both are null or destroyed, or both are the same live object.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x._isDestroyed;
            bool yNull = (object)y == null || y._isDestroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        /// <summary>Negation of ==.</summary>
        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        /// <summary>True for a live (not null, not destroyed) object.</summary>
        public static implicit operator bool(Object exists)
        {
            return !((object)exists == null || exists._isDestroyed);
        }

        /// <inheritdoc/>
        public override bool Equals(object other)
        {
            Object obj = other as Object;
            if ((object)obj == null && other != null)
                return false;
            return this == obj;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return _instanceId;
        }

        /// <summary>"name (Type)", as Unity prints objects.</summary>
        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #endregion
    }
}
