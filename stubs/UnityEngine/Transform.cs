// Stand-in for the Unity engine (UnityEngine.Transform): position, rotation and scale in a parent hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale of a GameObject, local to its parent (Unity API). World values compose the
    /// parent chain; a zero scale component maps back to 0 instead of failing. Local Euler angles are kept as set
    /// (brought into 0..360), so single-axis rotations read back exactly. Setting <see cref="parent"/> keeps the
    /// world pose. Enumerating a Transform yields its children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        #region Fields

        private Vector3 _localPosition;
        private Vector3 _localEulerAngles;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;
        private Transform _parent;

        /// <summary>Children in sibling order.</summary>
        internal readonly List<Transform> _children = new List<Transform>();

        #endregion

        #region Local values

        /// <summary>Position relative to the parent.</summary>
        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        /// <summary>Rotation relative to the parent as Euler angles, read back in 0..360.</summary>
        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set
            {
                _localEulerAngles = new Vector3(Quaternion.NormalizeAngle(value.x), Quaternion.NormalizeAngle(value.y), Quaternion.NormalizeAngle(value.z));
                _localRotation = Quaternion.Euler(_localEulerAngles);
            }
        }

        /// <summary>Rotation relative to the parent.</summary>
        public Quaternion localRotation
        {
            get { return _localRotation; }
            set
            {
                _localRotation = value;
                _localEulerAngles = value.eulerAngles;
            }
        }

        /// <summary>Scale relative to the parent.</summary>
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        #endregion

        #region World values

        /// <summary>World position.</summary>
        public Vector3 position
        {
            get { return (object)_parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        /// <summary>World rotation.</summary>
        public Quaternion rotation
        {
            get { return (object)_parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        /// <summary>World rotation as Euler angles in 0..360 (exact when no parent is rotated).</summary>
        public Vector3 eulerAngles
        {
            get { return IsParentChainUnrotated() ? _localEulerAngles : rotation.eulerAngles; }
            set
            {
                if (IsParentChainUnrotated())
                    localEulerAngles = value;
                else
                    rotation = Quaternion.Euler(value);
            }
        }

        /// <summary>World scale (product of the scales up the chain).</summary>
        public Vector3 lossyScale
        {
            get { return (object)_parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        /// <summary>Local point to world.</summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
            return (object)_parent == null ? inParent : _parent.TransformPoint(inParent);
        }

        /// <summary>World point to local (a zero scale component gives 0).</summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = (object)_parent == null ? point : _parent.InverseTransformPoint(point);
            Vector3 unrotated = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
            return DivideSafe(unrotated, _localScale);
        }

        private bool IsParentChainUnrotated()
        {
            for (Transform t = _parent; (object)t != null; t = t._parent)
            {
                if (t._localEulerAngles.x != 0f || t._localEulerAngles.y != 0f || t._localEulerAngles.z != 0f)
                    return false;
            }
            return true;
        }

        private static Vector3 DivideSafe(Vector3 value, Vector3 scale)
        {
            return new Vector3(scale.x == 0f ? 0f : value.x / scale.x,
                scale.y == 0f ? 0f : value.y / scale.y,
                scale.z == 0f ? 0f : value.z / scale.z);
        }

        #endregion

        #region Hierarchy

        /// <summary>Parent transform; setting it keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        /// <summary>Sets the parent; with worldPositionStays the world pose is kept, otherwise the local values.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == (object)_parent)
                return;
            if ((object)parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot make " + name + " a child of its own descendant " + parent.name);
                return;
            }
            Vector3 worldPosition = position;
            Vector3 worldEuler = eulerAngles;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Attach(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                if (IsParentChainUnrotated())
                    localEulerAngles = worldEuler;
                else
                    rotation = worldRotation;
                if ((object)_parent != null)
                {
                    Vector3 parentScale = _parent.lossyScale;
                    _localScale = new Vector3(parentScale.x == 0f ? _localScale.x : worldScale.x / parentScale.x,
                        parentScale.y == 0f ? _localScale.y : worldScale.y / parentScale.y,
                        parentScale.z == 0f ? _localScale.z : worldScale.z / parentScale.z);
                }
                else
                {
                    _localScale = worldScale;
                }
            }
            gameObject.RefreshTree();
        }

        /// <summary>Links this transform under parent (last sibling) without touching local values or messages.</summary>
        internal void Attach(Transform parent)
        {
            if ((object)_parent != null)
                _parent._children.RemoveAll(t => ReferenceEquals(t, this));
            _parent = parent;
            if ((object)parent != null)
                parent._children.Add(this);
        }

        /// <summary>Copies the local values of another transform (used while cloning).</summary>
        internal void CopyLocalFrom(Transform source)
        {
            _localPosition = source._localPosition;
            _localEulerAngles = source._localEulerAngles;
            _localRotation = source._localRotation;
            _localScale = source._localScale;
        }

        /// <summary>Topmost transform of the hierarchy.</summary>
        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t._parent != null)
                    t = t._parent;
                return t;
            }
        }

        /// <summary>Number of children.</summary>
        public int childCount { get { return _children.Count; } }

        /// <summary>Child by sibling index.</summary>
        public Transform GetChild(int index)
        {
            return _children[index];
        }

        /// <summary>True when this is parent or one of its descendants.</summary>
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; (object)t != null; t = t._parent)
            {
                if ((object)t == (object)parent)
                    return true;
            }
            return false;
        }

        /// <summary>Enumerates the children (a copy, so destroying while enumerating is safe).</summary>
        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        #endregion
    }
}
