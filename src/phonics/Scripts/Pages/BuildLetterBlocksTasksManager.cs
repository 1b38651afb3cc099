using UnityEngine;

namespace phonics.Scripts.Pages
{
    /// <summary>
    /// Build letter blocks task source for the standalone game: letters open one after another,
    /// the page may step between the open ones, and progress is kept in AppOptions.
    /// </summary>
    [CreateAssetMenu(fileName = "BuildLetterBlocks", menuName = "Modulario/BuildLetterBlocks TasksManager", order = 3)]
    public class BuildLetterBlocksTasksManager : RewardablePageTasksManager
    {
        /// <summary>
        /// Cubes to finish for one reward.
        /// </summary>
        public int Questions = 3;

        #region Letters
        public override int QuestionsCount()
        {
            return Questions;
        }

        /// <summary>
        /// One past the last finished letter, so 0 leaves only the first letter open and 26 opens
        /// them all.
        /// </summary>
        public virtual int GetIndexLastUnlockedLetter()
        {
            return Application.AppOptions.BuildBlocks_LastUnlockedLetter;
        }

        /// <summary>
        /// The letter shown last, which the page resumes at once every letter is open.
        /// </summary>
        public virtual int GetCurrentLetterIndex()
        {
            return Application.AppOptions.BuildBlocks_CurrentLetterIndex;
        }

        /// <summary>
        /// The standalone game lets the child step between the open letters.
        /// </summary>
        public virtual bool NeedShowPrevNextButtons()
        {
            return true;
        }
        #endregion

        #region Progress
        public override int GetPassedLevelsCount()
        {
            return Application.AppOptions.BuildBlocks_PassedLevelsToReward;
        }

        public override void SavePassedLevelsCount(int levelsCount)
        {
            Application.AppOptions.BuildBlocks_PassedLevelsToReward = levelsCount;
        }
        #endregion
    }
}
