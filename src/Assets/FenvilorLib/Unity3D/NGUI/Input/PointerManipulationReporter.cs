using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Input;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Input
{
    /// <summary>
    /// Reads the engine's touches (or, with none, the mouse as pointer 0) every frame while enabled and raises
    /// <see cref="Manipulated"/> with every active pointer: Down on press, Move while held, Up on release.
    /// A held pointer is in every report until its Up. Frames with no active pointer report nothing.
    /// </summary>
    public class PointerManipulationReporter : MonoBehaviour
    {
        #region Constants

        /// <summary>Pointer id of the mouse.</summary>
        private const int MousePointerId = 0;

        #endregion

        #region Events

        /// <summary>Raised from Update with the pointers active this frame. The sender is this reporter.</summary>
        public event ManipulatedEventHandler Manipulated;

        #endregion

        #region Unity messages

        private void Update()
        {
            var pointers = UnityEngine.Input.touchCount > 0 ? ReadTouches() : ReadMouse();
            if (pointers.Count == 0)
                return;

            var handler = Manipulated;
            if (handler != null)
                handler(this, pointers);
        }

        #endregion

        #region Reading input

        private static List<Pointer> ReadTouches()
        {
            var pointers = new List<Pointer>();
            for (int i = 0; i < UnityEngine.Input.touchCount; i++)
            {
                Touch touch = UnityEngine.Input.GetTouch(i);
                PointerActionEnum action;
                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        action = PointerActionEnum.Down;
                        break;
                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        action = PointerActionEnum.Up;
                        break;
                    default:
                        action = PointerActionEnum.Move;    // moved or held still
                        break;
                }
                pointers.Add(new Pointer(touch.fingerId, action, new Vector3(touch.position.x, touch.position.y, 0)));
            }
            return pointers;
        }

        private static List<Pointer> ReadMouse()
        {
            var pointers = new List<Pointer>();
            Vector3 position = UnityEngine.Input.mousePosition;
            if (UnityEngine.Input.GetMouseButtonDown(0))
                pointers.Add(new Pointer(MousePointerId, PointerActionEnum.Down, position));
            else if (UnityEngine.Input.GetMouseButtonUp(0))
                pointers.Add(new Pointer(MousePointerId, PointerActionEnum.Up, position));
            else if (UnityEngine.Input.GetMouseButton(0))
                pointers.Add(new Pointer(MousePointerId, PointerActionEnum.Move, position));
            return pointers;
        }

        #endregion
    }
}
