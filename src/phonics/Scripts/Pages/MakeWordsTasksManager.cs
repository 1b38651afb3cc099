using System.Collections.Generic;
using UnityEngine;

namespace phonics.Scripts.Pages
{
    /// <summary>
    /// Make words task source for the standalone game: it walks a fixed list of three- and
    /// four-letter words, and a made word moves the saved start to the following one.
    /// </summary>
    [CreateAssetMenu(fileName = "MakeWords", menuName = "Modulario/MakeWords TasksManager", order = 7)]
    public class MakeWordsTasksManager : RewardablePageTasksManager
    {
        #region Fields
        /// <summary>
        /// Words to make for one reward.
        /// </summary>
        public int Questions = 3;

        /// <summary>
        /// The words in order; each must have three or four letters, as the page has piece sets
        /// only for those lengths.
        /// </summary>
        public List<string> AllWords = new List<string>
        {
            "cat", "dog", "pig", "hen", "box", "bed", "sun", "hat", "mop", "web",
            "mask", "vest", "song", "stop", "frog"
        };
        #endregion

        #region Properties
        /// <summary>
        /// Index of the word being made.
        /// </summary>
        protected int IndexCurrentWord { get; set; }

        /// <summary>
        /// False: after a word is made the page shows Next and waits for the child.
        /// </summary>
        public virtual bool AutoJumpToNextTask
        {
            get { return false; }
        }
        #endregion

        #region Tasks
        public override int QuestionsCount()
        {
            return Questions;
        }

        /// <summary>
        /// Starts at the word saved by the last visit.
        /// </summary>
        public virtual void Init()
        {
            IndexCurrentWord = Application.AppOptions.MakeWords_CurrentWordIndex % AllWords.Count;
        }

        /// <summary>
        /// Called once the current word is made: the next visit starts with the following word.
        /// </summary>
        public virtual void SaveProgress()
        {
            Application.AppOptions.MakeWords_CurrentWordIndex = (IndexCurrentWord + 1) % AllWords.Count;
        }

        /// <summary>
        /// The word being made.
        /// </summary>
        public virtual string GetCurrentWord()
        {
            return AllWords[IndexCurrentWord];
        }

        /// <summary>
        /// Moves to the following word, wrapping from the last to the first.
        /// </summary>
        public virtual void NextTask()
        {
            IndexCurrentWord = (IndexCurrentWord + 1) % AllWords.Count;
        }

        /// <summary>
        /// Moves to the previous word, wrapping from the first to the last.
        /// </summary>
        public virtual void PrevTask()
        {
            IndexCurrentWord = (IndexCurrentWord + AllWords.Count - 1) % AllWords.Count;
        }
        #endregion

        #region Progress
        public override int GetPassedLevelsCount()
        {
            return Application.AppOptions.MakeWords_PassedLevelsToReward;
        }

        public override void SavePassedLevelsCount(int levelsCount)
        {
            Application.AppOptions.MakeWords_PassedLevelsToReward = levelsCount;
        }
        #endregion
    }
}
