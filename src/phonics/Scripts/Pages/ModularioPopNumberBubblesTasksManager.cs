/*
 * Turns the letter bubble game into a number game driven by configured tasks. It uses the same
 * index scheme as the letter variant. Init sets the index to -1, each InitCurrentLetter advances
 * it and returns that task's number, and GetIncorrectAnswers reads the same task. The intro speaks
 * an instruction and then the number. The early intro plays nothing, and the late intro plays a
 * quick-pop prompt after the given delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using phonics.Scripts.Pages;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenu(fileName = "ModularioPopNumberBubbles", menuName = "Modulario/ModularioPopNumberBubbles TasksManager",
        order = 6)]
    public class ModularioPopNumberBubblesTasksManager : PopLetterBubblesTasksManager
    {
        public List<PopNumberBubblesTask> Tasks = new List<PopNumberBubblesTask>();

        /// <summary>
        /// Set to -1 by Init so the first InitCurrentLetter reads task 0. Reads use modulo, so
        /// indices past the end wrap around.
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
        /// An empty Tasks list makes the modulo throw DivideByZeroException.
        /// </summary>
        public override string InitCurrentLetter(bool isFirstTask)
        {
            _taskIndex++;
            return Tasks[_taskIndex % Tasks.Count].CorrectAnswer;
        }

        public override TimeSpan PlayIntroForCurrentLetter(string currentItem, int delayMilliseconds = 0)
        {
            // For currentItem "7", the second clip is Modulario/Numbers/WAM_Count_Number_7.
            var sequence = new string[]
            {"Modulario/Bubbles_numbers_task", "Modulario/Numbers/WAM_Count_Number_" + currentItem};
            Application.AppMediaPlayer.PlaySoundsLine(TimeSpan.FromMilliseconds(delayMilliseconds), TimeSpan.Zero, sequence);
            // Sums both clip lengths; for example, 1200 ms and 800 ms give 2000 ms. The start
            // delay is not added.
            var totalDuration = sequence.Sum(a => Application.AppMediaPlayer.GetSoundDuration(a).TotalMilliseconds);
            return TimeSpan.FromMilliseconds(totalDuration);
        }

        public override List<String> GetIncorrectAnswers()
        {
            return Tasks[_taskIndex % Tasks.Count].IncorrectAnswers;
        }

        /// <summary>
        /// True once the index reaches the last task, for example index 2 of three tasks.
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

        /// <summary>
        /// Plays nothing and reports a zero duration, replacing the base clip that starts after 500
        /// ms.
        /// </summary>
        public override TimeSpan PlayEarlyIntro()
        {
            return TimeSpan.Zero;
        }

        public override void PlayLateIntro(TimeSpan delay)
        {
            // The delay is truncated to whole milliseconds; for example, 1.5 s becomes 1500.
            Application.AppMediaPlayer.DeferredSoundPlay("Modulario/Bubbles_numbers_popQuick", (int) delay.TotalMilliseconds, false);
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
