/*
 * Feeds the letter bubble game from a configured task list instead of random letters. Init rewinds
 * the task index to -1 and creates the native plugin. Each InitCurrentLetter advances the index
 * and returns that task's correct answer, and GetIncorrectAnswers then reads the same task's wrong
 * answers. Reads wrap the index with modulo, and the achievement shows once the last task has been
 * reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using phonics.Scripts.Pages;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenu(fileName = "ModularioPopLetterBubbles", menuName = "Modulario/ModularioPopLetterBubbles TasksManager",
        order = 6)]
    public class ModularioPopLetterBubblesTasksManager : PopLetterBubblesTasksManager
    {
        public List<PopLetterBubblesTask> Tasks = new List<PopLetterBubblesTask>();

        /// <summary>
        /// InitCurrentLetter, GetIncorrectAnswers and NeedShowAchivement all share this index. It
        /// keeps growing past Tasks.Count and is reduced by modulo on each read.
        /// </summary>
        private int _taskIndex;

        public override int QuestionsCount()
        {
            return Tasks.Count;
        }

        public override void OnGameFinish()
        {
            CompleteExercise();
        }

        public override void Init()
        {
            _taskIndex = -1;
            _nativePlugin = new Assets.FenvilorLib.Unity3D.NativePlugins.NativePluginFactory().GetNativePlugin();
        }

        /// <summary>
        /// isFirstTask is not used. With three tasks, successive calls read tasks 0, 1, 2, 0. An
        /// empty Tasks list throws DivideByZeroException.
        /// </summary>
        public override string InitCurrentLetter(bool isFirstTask)
        {
            _taskIndex++;
            return Tasks[_taskIndex % Tasks.Count].CorrectAnswer.ToString();
        }

        public override TimeSpan PlayIntroForCurrentLetter(string currentItem, int delayMilliseconds = 0)
        {
            // Lowercasing keeps clip names lowercase: "Z" in an en-US locale builds
            // Bubbles/z_6_US, and elsewhere Bubbles/z_6.
            var currentItemLowercase = currentItem.ToLower();
            var usZLetter = currentItemLowercase == "z" && _nativePlugin.Language() == "en" && _nativePlugin.Country() == "US";
            var letterSoundName = "Bubbles/" + currentItemLowercase + "_6" + (usZLetter ? "_US" : string.Empty);
            Application.AppMediaPlayer.DeferredSoundPlay(letterSoundName, delayMilliseconds, false);
            // Returns only the clip's length; the delay passed to DeferredSoundPlay is not
            // included.
            return Application.AppMediaPlayer.GetSoundDuration(letterSoundName);
        }

        /// <summary>
        /// Call this after InitCurrentLetter. At the initial index -1, -1 % Count is -1 and the
        /// list access throws.
        /// </summary>
        public override List<String> GetIncorrectAnswers()
        {
            return Tasks[_taskIndex % Tasks.Count].IncorrectAnswers;
        }

        /// <summary>
        /// With three tasks this turns true on the third letter, when the index is 2.
        /// </summary>
        public override bool NeedShowAchivement()
        {
            return _taskIndex >= Tasks.Count - 1;
        }

        public override int GetPassedLevelsCount()
        {
            return 0;
        }

        public override void SavePassedLevelsCount(int levelsCount)
        {
        }

        public override void SetNavigationButtons(GameObject[] navigationButtons, Scene scene, Position homeButtonPosition = Position.LeftTop)
        {
            foreach (var go in navigationButtons)
            {
                go.SetActive(false);
            }
            InitHomeButton(scene, homeButtonPosition);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene, Position buttonPosition = Position.LeftBottom)
        {
            InitRepeatAssignmentButton(action, scene, buttonPosition);
        }
    }
}
