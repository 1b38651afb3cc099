/*
 * Distinguishes two text popup layouts: full screen and centered.
 */
namespace Assets.FenvilorLib.Unity3D.NGUI.Popup
{
    public enum TextPopupType
    {
        FullScreenPopup = 0,
        CenteredPopup = 1,
    }
}
