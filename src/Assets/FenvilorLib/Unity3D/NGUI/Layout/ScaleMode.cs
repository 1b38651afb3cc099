/*
 * Lists five scaling rules: screen width, height, their minimum or maximum, or another widget's
 * ratio.
 */
namespace Assets.FenvilorLib.Unity3D.NGUI.Layout
{
    public enum ScaleMode
    {
        ScreenWidth = 0,
        ScreenHeight = 1,
        MinOfWidthAndHeight = 2,
        MaxOfWidthAndHeight = 3,
        BasedOnOtherWidgetKeepingRatio = 4,
    }
}
