using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using UnityEngine;
using phonics.Scripts.Pages.FerrisWheel;
using phonics.Scripts.Pages.WackMole;

namespace phonics.Scripts.Pages
{
    /// <summary>
    /// Ferris wheel task source: the whack-a-mole word list, shuffled, gives each cabin a word
    /// whose last letter is missing; the other last letters of that list are the wrong choices.
    /// </summary>
    [CreateAssetMenu(fileName = "FerrisWheel", menuName = "Modulario/FerrisWheel TasksManager", order = 11)]
    public class FerrisWheelTasksManager : RewardablePageTasksManager
    {
        #region Fields

        public int Questions = 6;

        protected List<WordTask> _wordTasks;
        protected int _currentTaskIndex;
        private int _incorrectVoiceIndex;

        #endregion

        public override int QuestionsCount()
        {
            return Questions;
        }

        #region Tasks

        public virtual void PrepareTasks()
        {
            _wordTasks = WordTask.GetTasks();
            _wordTasks.Shuffle();
            _currentTaskIndex = 0;
        }

        /// <summary>
        /// Gives the cabin the next word of the list, e.g. "cat" shows "ca_" with 't' to find;
        /// the list wraps around when it runs out.
        /// </summary>
        public virtual void PrepareCabin(Cabin cabin)
        {
            var word = _wordTasks[_currentTaskIndex].GetWord();
            _currentTaskIndex = (_currentTaskIndex + 1) % _wordTasks.Count;
            cabin.Init(word.Substring(0, word.Length - 1), word[word.Length - 1], SoundName.WordsPrefix + word);
        }

        /// <summary>
        /// The correct letter and count - 1 different wrong ones, in random order.
        /// </summary>
        public virtual List<string> GetLetterChoices(string correctLetter, int count)
        {
            var letters = WordTask.GetTasks()
                .Select(t => t.GetWord())
                .Select(w => w.Substring(w.Length - 1))
                .Distinct()
                .Where(l => l != correctLetter)
                .ToList();
            letters.Shuffle();
            letters = letters.Take(count - 1).ToList();
            letters.Add(correctLetter);
            letters.Shuffle();
            return letters;
        }

        #endregion

        #region Voices

        public virtual string[] GetIntroSounds(Cabin cabin)
        {
            return new[] { SoundName.FerrisWheelInto, cabin.WordSound };
        }

        public virtual string[] GetRepeatSounds(Cabin cabin)
        {
            return cabin == null
                ? new[] { SoundName.FerrisWheelRepeatIntro }
                : new[] { SoundName.FerrisWheelRepeatIntro, cabin.WordSound };
        }

        /// <summary>
        /// The incorrect voices take turns.
        /// </summary>
        public virtual string GetIncorrectVoice()
        {
            var voices = SoundName.FerrisWheelIncorrectVoicesSequence;
            var voice = voices[_incorrectVoiceIndex % voices.Count];
            _incorrectVoiceIndex++;
            return voice;
        }

        #endregion

        public override int GetPassedLevelsCount()
        {
            return Application.AppOptions.FerrisWheel_PassedLevelsToReward;
        }

        public override void SavePassedLevelsCount(int levelsCount)
        {
            Application.AppOptions.FerrisWheel_PassedLevelsToReward = levelsCount;
        }
    }
}
