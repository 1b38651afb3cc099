using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Input
{
    /// <summary>
    /// One pointer (the mouse or a finger) as reported in a manipulation: its id, what it did this frame and
    /// where it is in screen pixels.
    /// </summary>
    public class Pointer
    {
        #region Constructors

        /// <summary>Creates a pointer report.</summary>
        public Pointer(int id, PointerActionEnum action, Vector3 position)
        {
            Id = id;
            Action = action;
            Position = position;
        }

        #endregion

        #region Properties

        /// <summary>Pointer id: 0 for the mouse, the finger id for a touch.</summary>
        public int Id { get; private set; }

        /// <summary>Down on press, Move while held, Up on release.</summary>
        public PointerActionEnum Action { get; private set; }

        /// <summary>Position in screen pixels (z = 0).</summary>
        public Vector3 Position { get; private set; }

        #endregion
    }
}
