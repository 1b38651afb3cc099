using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.NGUI.Strip;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Strip
{
    /// <summary>
    /// A horizontal strip of items (the StripItems under <see cref="Strip"/>) that is dragged sideways by
    /// dragging any item, while this component is enabled. On release, an end whose spring is enabled pulls
    /// the strip back inside.
    /// </summary>
    public class StripManager : MonoBehaviour
    {
        #region Fields

        /// <summary>The object that holds the items and moves along x.</summary>
        public GameObject Strip;

        /// <summary>Spring of the first item's end.</summary>
        public StripSpring LeftSpring;

        /// <summary>Spring of the last item's end.</summary>
        public StripSpring RightSpring;

        /// <summary>Distance between item centres, in local units.</summary>
        public float ItemSpacing = 300f;

        private readonly List<GameObject> _listenedObjects = new List<GameObject>();
        private List<StripItem> _items;
        private float _scaleCoeffForDrag = 1f;

        #endregion

        #region Properties

        /// <summary>
        /// Scale of the layout: drags, in screen pixels, are divided by it.
        /// </summary>
        public float ScaleCoeffForDrag
        {
            get { return _scaleCoeffForDrag; }
            set { _scaleCoeffForDrag = value > 0f ? value : 1f; }
        }

        /// <summary>
        /// The items, in the order they are laid out.
        /// </summary>
        public IEnumerable<StripItem> Items
        {
            get { return GetItems(); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Lays the items out from x = 0 at <see cref="ItemSpacing"/> and makes them drag the strip.
        /// </summary>
        public void Redraw()
        {
            var items = GetItems();
            for (var i = 0; i < items.Count; i++)
            {
                var position = items[i].transform.localPosition;
                items[i].transform.localPosition = new Vector3(i * ItemSpacing, position.y, position.z);
                var touchObject = items[i].BoxCollider != null ? items[i].BoxCollider.gameObject : items[i].gameObject;
                if (!_listenedObjects.Contains(touchObject))
                {
                    _listenedObjects.Add(touchObject);
                    var listener = UIEventListener.Get(touchObject);
                    listener.onDrag += OnItemDrag;
                    listener.onPress += OnItemPress;
                }
            }
        }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Enabled again, the manager turns both springs back on, so a strip dragged past an end
        /// springs back.
        /// </summary>
        private void OnEnable()
        {
            if (LeftSpring != null)
            {
                LeftSpring.enabled = true;
            }
            if (RightSpring != null)
            {
                RightSpring.enabled = true;
            }
        }

        #endregion

        #region Private methods

        private List<StripItem> GetItems()
        {
            if (_items == null)
            {
                var holder = Strip != null ? Strip : gameObject;
                _items = new List<StripItem>(holder.GetComponentsInChildren<StripItem>(true));
            }
            return _items;
        }

        private void OnItemDrag(GameObject go, Vector2 delta)
        {
            if (!enabled || Strip == null)
            {
                return;
            }
            var position = Strip.transform.localPosition;
            Strip.transform.localPosition = new Vector3(position.x + delta.x / _scaleCoeffForDrag, position.y, position.z);
        }

        private void OnItemPress(GameObject go, bool isDown)
        {
            if (isDown || !enabled || Strip == null)
            {
                return;
            }
            var position = Strip.transform.localPosition;
            var leftEnd = 0f;
            var rightEnd = -(GetItems().Count - 1) * ItemSpacing;
            if (LeftSpring != null && LeftSpring.enabled && position.x > leftEnd)
            {
                position.x = leftEnd;
            }
            if (RightSpring != null && RightSpring.enabled && position.x < rightEnd)
            {
                position.x = rightEnd;
            }
            Strip.transform.localPosition = position;
        }

        #endregion
    }
}
