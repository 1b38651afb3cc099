/*
 * Defines the reward contract: subclasses report question and passed-level counts, and finishing
 * shows the achievement, by default once the page cycle ends. PageBase must be a
 * RewardablePageBase, or both casts throw.
 */
using Assets.FenvilorLib.Unity3D.Modulario;

namespace phonics.Scripts.Pages
{
    public abstract class RewardablePageTasksManager : TasksManagerBase
    {
        public abstract int QuestionsCount();
        public abstract int GetPassedLevelsCount();
        public abstract void SavePassedLevelsCount(int levelsCount);

        public override void OnGameFinish()
        {
            ((RewardablePageBase)PageBase).ShowAchievement();
        }

        public virtual bool NeedShowAchivement()
        {
            return ((RewardablePageBase) PageBase).IsCycleFinished();
        }
    }
}
