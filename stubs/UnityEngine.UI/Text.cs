// Stand-in for the Unity engine's UI (UnityEngine.UI.Text): the type only, which the game names.
namespace UnityEngine.UI
{
    /// <summary>
    /// UI text label (Unity API): the game names the type but calls none of its members.
    /// </summary>
    public class Text : MonoBehaviour
    {
    }
}
