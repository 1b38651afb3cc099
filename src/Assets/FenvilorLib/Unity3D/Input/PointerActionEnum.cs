/*
 * Lists three pointer actions, down, up and move, each with a fixed value.
 */
namespace Assets.FenvilorLib.Unity3D.Input
{
    public enum PointerActionEnum
    {
        Down = 0,
        Up = 1,
        Move = 2,
    }
}
