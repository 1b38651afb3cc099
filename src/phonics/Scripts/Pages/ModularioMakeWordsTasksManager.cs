/*
 * Drives the word-building exercise from a configured word list inside a module. Init resets the
 * shared index, and GetCurrentWord reads the word at that index. NextTask and PrevTask step the
 * index with wrap-around, so the list behaves as a ring. Progress is neither saved nor counted,
 * tasks advance automatically, and finishing completes the exercise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using phonics.Scripts.StandardClasses;
using phonics.Scripts.Pages;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenuAttribute(fileName = "ModularioMakeWords", menuName = "Modulario/ModularioMakeWords TasksManager", order = 8)]
    public class ModularioMakeWordsTasksManager : MakeWordsTasksManager
    {
        /// <summary>
        /// There is one question per entry, and words are presented in list order starting from
        /// index 0.
        /// </summary>
        public List<String> Words = new List<string>();

        public override int QuestionsCount()
        {
            return Words.Count;
        }

        /// <summary>
        /// Restores index 0; it must run before GetCurrentWord so the index is in range.
        /// </summary>
        public override void Init()
        {
            IndexCurrentWord = 0;
        }

        public override bool AutoJumpToNextTask
        {
            get { return true; }
        }

        public override void SaveProgress()
        {
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when Words is empty.
        /// </summary>
        public override string GetCurrentWord()
        {
            return Words[IndexCurrentWord];
        }

        /// <summary>
        /// Wraps forward: with three words, index 2 becomes 3, which resets to 0.
        /// </summary>
        public override void NextTask()
        {
            IndexCurrentWord++;
            if (IndexCurrentWord >= Words.Count)
            {
                IndexCurrentWord = 0;
            }
        }

        /// <summary>
        /// Wraps backward: index 0 becomes -1 and then Words.Count - 1. With an empty list the
        /// index stays at -1.
        /// </summary>
        public override void PrevTask()
        {
            IndexCurrentWord--;
            if (IndexCurrentWord < 0)
            {
                IndexCurrentWord = Words.Count - 1;
            }
        }

        public override void OnGameFinish()
        {
            CompleteExercise();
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
