using System;
using Assets.FenvilorLib.Unity3D.Layout;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D
{
    /// <summary>
    /// Base of objects the child drags with a finger (NGUI press and drag messages on its collider): raises
    /// <see cref="TouchBegan"/> on press, <see cref="DragBegan"/> on the first drag of a press and
    /// <see cref="TouchEnded"/> on release, with the object as sender. It does not move the object itself;
    /// subclasses move it to <see cref="CorrectedPositionWithBorderControl"/>.
    /// </summary>
    public class DraggableObject : MonoBehaviour
    {
        #region Fields

        private bool _isDragging;

        #endregion

        #region Events

        /// <summary>Raised when the object is pressed.</summary>
        public event EventHandler TouchBegan;

        /// <summary>Raised when the press on the object ends.</summary>
        public event EventHandler TouchEnded;

        /// <summary>Raised on the first drag of a press.</summary>
        public event EventHandler DragBegan;

        #endregion

        #region NGUI messages

        /// <summary>NGUI's press message.</summary>
        protected virtual void OnPress(bool isDown)
        {
            if (isDown)
            {
                _isDragging = false;
                Raise(TouchBegan);
            }
            else
            {
                _isDragging = false;
                Raise(TouchEnded);
            }
        }

        /// <summary>NGUI's drag message (delta in screen pixels).</summary>
        protected virtual void OnDrag(Vector2 delta)
        {
            if (_isDragging)
            {
                return;
            }
            _isDragging = true;
            Raise(DragBegan);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The world position the object reaches when moved by the drag delta (screen pixels), kept inside the
        /// screen.
        /// </summary>
        protected Vector3 CorrectedPositionWithBorderControl(Vector2 delta)
        {
            var position = transform.position;
            var screenPoint = Stretch.WorldToScreen(position) + delta;
            screenPoint.x = Math.Max(0f, Math.Min(Screen.width, screenPoint.x));
            screenPoint.y = Math.Max(0f, Math.Min(Screen.height, screenPoint.y));
            var world = Stretch.ScreenToWorld(screenPoint);
            return new Vector3(world.x, world.y, position.z);
        }

        #endregion

        #region Private methods

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
