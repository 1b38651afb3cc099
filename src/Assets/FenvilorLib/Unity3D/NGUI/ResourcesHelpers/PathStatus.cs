/*
 * Reports the result of a resource path check: empty, correct, missing file, or outside resources.
 */
namespace Assets.FenvilorLib.Unity3D.NGUI.ResourcesHelpers
{
    public enum PathStatus
    {
        EmptyPath = 0,
        CorrectPath = 1,
        FileDoesNotExist = 2,
        OutsideOfResources = 3,
    }
}
