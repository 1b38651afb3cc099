/*
 * Serves the letter bubble game: it sizes the round, picks each letter, plays letter and intro
 * clips, and stores passed levels in app options. Init must run first. It fills AllLetters from
 * the MinChar..MaxChar range and creates the native plugin that is read when clip names are built.
 * The first task draws from LettersToBeginWith, and later tasks draw from AllLetters.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using UnityEngine;
using phonics.Scripts.Pages;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenu(fileName = "PopLetterBubbles", menuName = "Modulario/PopLetterBubbles TasksManager", order = 5)]
    public class PopLetterBubblesTasksManager : RewardablePageTasksManager
    {
        public int Questions = 3;
        /// <summary>
        /// Inclusive bounds used by Init. 'a' to 'z' yields 26 letters, and a MinChar above MaxChar
        /// leaves AllLetters empty.
        /// </summary>
        public char MinChar = 'a';
        public char MaxChar = 'z';
        /// <summary>
        /// Cleared and rebuilt on every Init, so any values set in the asset are replaced.
        /// </summary>
        public List<string> AllLetters = new List<string>();
        public List<string> LettersToBeginWith = new List<string> { "a", "d", "e", "g" };
        /// <summary>
        /// GetIncorrectAnswers returns this list itself, so changes a caller makes to it persist.
        /// </summary>
        public List<string> AllIncorrectAnswers = new List<string> { "b", "d", "e", "f", "g", "h", "i", "j", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "y", "z" };
        protected INativePlugin _nativePlugin;

        public override int QuestionsCount()
        {
            return Questions;
        }

        protected virtual string GetIntroSound()
        {
            return "Bubbles/bubbles_intro_1";
        }

        public virtual void Init()
        {
            AllLetters.Clear();
            for (var c = MinChar; c <= MaxChar; c++)
            {
                AllLetters.Add(c.ToString());
            }
            _nativePlugin = new Assets.FenvilorLib.Unity3D.NativePlugins.NativePluginFactory().GetNativePlugin();
        }

        public virtual string InitCurrentLetter(bool isFirstTask)
        {
            return isFirstTask ?
                LettersToBeginWith.GetRandomItem() :
                AllLetters.GetRandomItem();
        }

        public virtual TimeSpan PlayIntroForCurrentLetter(string currentItem, int delayMilliseconds = 0)
        {
            // No lowercasing here: "z" in an en-US locale builds Bubbles/z_6_US, but "Z" builds
            // Bubbles/Z_6.
            var usZLetter = currentItem == "z" && _nativePlugin.Language() == "en" && _nativePlugin.Country() == "US";
            var letterSoundName = "Bubbles/" + currentItem + "_6" + (usZLetter ? "_US" : string.Empty);
            Application.AppMediaPlayer.DeferredSoundPlay(letterSoundName, delayMilliseconds, false);
            // Returns only the clip length; delayMilliseconds is not added.
            return Application.AppMediaPlayer.GetSoundDuration(letterSoundName);
        }

        public virtual List<string> GetIncorrectAnswers()
        {
            return AllIncorrectAnswers;
        }

        /// <summary>
        /// Unlike the module variants, progress is kept in Application.AppOptions.
        /// </summary>
        public override int GetPassedLevelsCount()
        {
            return Application.AppOptions.Bubbles_PassedLevelsToReward;
        }

        public override void SavePassedLevelsCount(int levelsCount)
        {
            Application.AppOptions.Bubbles_PassedLevelsToReward = levelsCount;
        }

        /// <summary>
        /// The clip starts after 500 ms, but the returned duration covers only the clip itself.
        /// </summary>
        public virtual TimeSpan PlayEarlyIntro()
        {
            var soundName = GetIntroSound();
            Application.AppMediaPlayer.DeferredSoundPlay(soundName, 500);
            return Application.AppMediaPlayer.GetSoundDuration(soundName);
        }

        /// <summary>
        /// Empty hook; the number variant overrides it to play a prompt.
        /// </summary>
        public virtual void PlayLateIntro(TimeSpan delay)
        {
        }
    }
}
