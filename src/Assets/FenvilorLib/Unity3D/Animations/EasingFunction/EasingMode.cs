/*
 * Names four easing modes, with fixed values: in, out, in-out and out-in.
 */
namespace Assets.FenvilorLib.Unity3D.Animations.EasingFunction
{
    public enum EasingMode
    {
        EaseIn = 0,
        EaseOut = 1,
        EaseInOut = 2,
        EaseOutIn = 3,
    }
}
