using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Strip
{
    /// <summary>
    /// One end of a strip: while enabled, a strip dragged past this end springs back to it on release.
    /// </summary>
    public class StripSpring : MonoBehaviour
    {
    }
}
