/*
 * Runs a bowling round held as a ScriptableObject asset. PrepareTasks builds the card tasks. The
 * page then fills cards and answers, checks taps with Match, and moves on with GoToNextTask, which
 * wraps back to the first task. Cards and answers get their image path by putting their word into
 * one shared format string, and voice-overs are built by adding a prefix from SoundName. The count
 * of passed levels toward a reward is read from and written to application options. PrepareTasks
 * must run before any method that indexes _cardTasks.
 */
using System.Collections.Generic;
using static Assets.FenvilorLib.Unity3D.Application.EntryPointBase;
using UnityEngine;
using phonics.Scripts.Pages.Bowling;
using phonics.Scripts.Pages.Rewards;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenu(fileName = "Bowling", menuName = "Modulario/Bowling TasksManager", order = 9)]
    public class BowlingTasksManager : RewardablePageTasksManager
    {
        protected List<BowlingCardTask> _cardTasks;
        protected int _currentTaskIndex;
        /// <summary>
        /// QuestionsCount reports this value, but PrepareTasks always generates 6 tasks, so
        /// changing this field alone does not change how many tasks exist.
        /// </summary>
        public int Questions = 6;
        /// <summary>
        /// {0} is replaced by a word, for example "cat" gives "Images/Bowling/Answers/cat"; cards
        /// use the same folder as answers.
        /// </summary>
        private const string UnifiedPathToImages = "Images/Bowling/Answers/{0}";

        public override int QuestionsCount()
        {
            return Questions;
        }

        public virtual void PrepareTasks()
        {
            // Calling this again discards the previous list and restarts at the first task.
            _cardTasks = BowlingCardTask.GenerateTasks(6);
            _currentTaskIndex = 0;
        }

        public virtual bool Match(string answerValue)
        {
            return _cardTasks[_currentTaskIndex].Match(answerValue);
        }

        public virtual string[] GetSuccessSounds()
        {
            return new [] {SoundName.BowlingPrefix + _cardTasks[_currentTaskIndex].VoiceOverSuccess};
        }

        public virtual void GoToNextTask()
        {
            // With 6 tasks, index 5 becomes 6, which is not below Count, so it goes back to 0.
            _currentTaskIndex++;
            if (_currentTaskIndex >= _cardTasks.Count)
            {
                _currentTaskIndex = 0;
            }
        }

        /// <summary>
        /// Here index picks one of the current task's answer words, not a task.
        /// </summary>
        protected virtual string GetWordsForAnswer(int index)
        {
            return _cardTasks[_currentTaskIndex].WordsForAnswers[index];
        }

        /// <summary>
        /// Here index picks a task, not an answer: card i shows task i's card word whatever the
        /// current task index is.
        /// </summary>
        public virtual string GetWordForCard(int index)
        {
            return _cardTasks[index].WordForCard;
        }

        public virtual void PrepareAnswer(Answer answer, int index)
        {
            var value = GetWordsForAnswer(index);
            var path = GetTexturePathForAnswer(value);
            answer.SetValueAndPicture(value, path);
            // The content mode is set after the value and picture, and it gets the same word so
            // overrides can choose a mode per word.
            SetContentMode(answer, value);
        }

        public virtual void SetContentMode(Answer answer, string wordForAnswer)
        {
            // The base version ignores the word and always shows pictures.
            answer.SetContentMode(ContentMode.Pictures);
        }

        protected virtual string GetTexturePathForAnswer(string valueForAnswer)
        {
            return  string.Format(UnifiedPathToImages, valueForAnswer);
        }

        public void PrepareCard(Card card, int index)
        {
            var value = GetWordForCard(index);
            var path = GetTexturePathForCard(value);
            card.SetValueAndPicture(value, path);
        }

        protected virtual string GetTexturePathForCard(string valueForCard)
        {
            return string.Format(BowlingTasksManager.UnifiedPathToImages, valueForCard);
        }

        public virtual void SoundCard(Card card)
        {
            // Plays the words/ key built from the value that PrepareCard stored on the card.
            Application.AppMediaPlayer.PlaySound(SoundName.WordsPrefix + card.Value);
        }

        public virtual void SoundAnswer(Answer tappedAnswer)
        {
            Application.AppMediaPlayer.PlaySound(SoundName.WordsPrefix + tappedAnswer.Value);
        }

        public virtual string[] GetIntroSounds()
        {
            return SoundName.BowlingIntroVoicesSoundLine.ToArray();
        }

        public override int GetPassedLevelsCount()
        {
            return Application.AppOptions.Bowling_PassedLevelsToReward;
        }

        public override void SavePassedLevelsCount(int levelsCount)
        {
            Application.AppOptions.Bowling_PassedLevelsToReward = levelsCount;
        }
    }
}
