// Stand-in for NGUI (UIPanel): the container that draws widgets; here it only marks the object.
using UnityEngine;

namespace NGUI.Scripts.UI
{
    /// <summary>
    /// Stand-in for NGUI's panel. Nothing is drawn, so it holds no state.
    /// </summary>
    public class UIPanel : MonoBehaviour
    {
    }
}
