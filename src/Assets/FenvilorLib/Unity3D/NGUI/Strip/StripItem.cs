using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Strip
{
    /// <summary>
    /// An item of a strip (see the strip manager): the strip is dragged through the item's collider.
    /// </summary>
    public class StripItem : MonoBehaviour
    {
        #region Fields

        /// <summary>The collider that takes the item's touches (and the strip's drags).</summary>
        public BoxCollider BoxCollider;

        #endregion
    }
}
