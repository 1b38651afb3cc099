// Declares the namespace, which game files import but use nothing from (a using of an unknown namespace fails).
namespace Assets.FenvilorLib.Unity3D.Debuging
{
}
