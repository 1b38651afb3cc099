using System;
using System.Collections.Generic;
using UnityEngine;

namespace phonics.Scripts.Pages
{
    /// <summary>
    /// Identify vowel task source for the standalone game: vowels are the ducks to hit, the spoken
    /// hints and wrong-hit voices take turns, and hits are kept in AppOptions.
    /// </summary>
    [CreateAssetMenu(fileName = "IdentifyVowel", menuName = "Modulario/IdentifyVowel TasksManager", order = 12)]
    public class IdentifyVowelTasksManager : RewardablePageTasksManager
    {
        #region Fields
        /// <summary>
        /// Vowel ducks to hit for one reward.
        /// </summary>
        public int Questions = 10;

        /// <summary>
        /// Letters of the ducks to hit.
        /// </summary>
        public List<char> CorrectLetters = new List<char> { 'a', 'e', 'i', 'o', 'u' };

        /// <summary>
        /// Letters of the other ducks.
        /// </summary>
        public List<char> IncorrectLetters = new List<char>
        {
            'b', 'c', 'd', 'f', 'g', 'h', 'j', 'k', 'l', 'm', 'n', 'p', 'r', 's', 't', 'v', 'w', 'z'
        };

        private int _hintIndex;
        private int _incorrectVoiceIndex;
        #endregion

        #region Tasks
        public override int QuestionsCount()
        {
            return Questions;
        }

        /// <summary>
        /// Starts the hint and wrong-hit voices from their first clip.
        /// </summary>
        public virtual void Init()
        {
            _hintIndex = 0;
            _incorrectVoiceIndex = 0;
        }

        /// <summary>
        /// Letters of the ducks to hit.
        /// </summary>
        public virtual List<char> GetCorrectLetters()
        {
            return CorrectLetters;
        }

        /// <summary>
        /// Letters of the other ducks.
        /// </summary>
        public virtual List<char> GetIncorrectLetters()
        {
            return IncorrectLetters;
        }
        #endregion

        #region Voices
        /// <summary>
        /// The spoken assignment played when the ducks first appear.
        /// </summary>
        public virtual string[] GetIntroSounds()
        {
            return SoundName.DucksIntroSoundLine.ToArray();
        }

        /// <summary>
        /// The repeat button says the assignment again, as the intro does.
        /// </summary>
        public virtual string[] GetRepeatAssignmentVoices()
        {
            return GetIntroSounds();
        }

        /// <summary>
        /// Says one of the two wrong-hit voices, in turn, and returns its length.
        /// </summary>
        public virtual TimeSpan PlayIncorrectSound()
        {
            var voice = _incorrectVoiceIndex % 2 == 0 ? SoundName.DucksIncorrectVoice1 : SoundName.DucksIncorrectVoice2;
            _incorrectVoiceIndex++;
            Application.AppMediaPlayer.PlaySound(voice, null, true);
            return Application.AppMediaPlayer.GetSoundDuration(voice);
        }

        /// <summary>
        /// Says the next spoken hint of the sequence, going round it.
        /// </summary>
        public virtual void PlayHintSound()
        {
            var hints = SoundName.DucksVoiceHintsSequence;
            Application.AppMediaPlayer.PlaySound(hints[_hintIndex % hints.Count]);
            _hintIndex++;
        }

        #endregion

        #region Progress
        /// <summary>
        /// A new round after a finished one starts the voices over.
        /// </summary>
        public virtual void RestartGame()
        {
            Init();
        }

        public override int GetPassedLevelsCount()
        {
            return Application.AppOptions.IdentifyVowel_PassedLevelsToReward;
        }

        public override void SavePassedLevelsCount(int levelsCount)
        {
            Application.AppOptions.IdentifyVowel_PassedLevelsToReward = levelsCount;
        }
        #endregion
    }
}
