using UnityEngine;

namespace phonics.Scripts.Pages
{
    /// <summary>
    /// Learn sounds task source for the standalone game: letters open one after another, the page
    /// may step between the open ones, and progress is kept in AppOptions.
    /// </summary>
    [CreateAssetMenu(fileName = "LearnSounds", menuName = "Modulario/LearnSounds TasksManager", order = 1)]
    public class LearnSoundsTasksManager : RewardablePageTasksManager
    {
        /// <summary>
        /// Letters to finish for one reward.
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
            return Application.AppOptions.LearnSounds_LastUnlockedLetter;
        }

        /// <summary>
        /// The letter shown last, which the page resumes at once every letter is open.
        /// </summary>
        public virtual int GetCurrentLetterIndex()
        {
            return Application.AppOptions.LearnSounds_CurrentLetterIndex;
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
            return Application.AppOptions.LearnSounds_PassedLettersCountToReward;
        }

        public override void SavePassedLevelsCount(int levelsCount)
        {
            Application.AppOptions.LearnSounds_PassedLettersCountToReward = levelsCount;
        }
        #endregion
    }
}
