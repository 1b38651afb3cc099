/*
 * Declares a single member through which a module receives its tasks manager.
 */
namespace Assets.FenvilorLib.Unity3D.Modulario
{
    public interface IModule
    {
        void SetTasksManager(TasksManagerBase tasksManager);
    }
}
