/*
 * Runs the sound-learning exercise for one configured letter inside a module. It asks a single
 * question, always shows the achievement and hides the previous and next buttons. Finishing
 * completes the exercise, and no passed-level progress is kept. The letter's position is found by
 * looking it up in the page's letter list. Navigation buttons are hidden, and a home button and a
 * repeat-assignment button are placed instead.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using phonics.Scripts.Pages;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenu(fileName = "ModularioLearnSounds", menuName = "Modulario/ModularioLearnSounds TasksManager", order = 2)]
    public class ModularioLearnSoundsTasksManager : LearnSoundsTasksManager
    {
        /// <summary>
        /// GetCurrentLetterIndex can find this letter only if its string form appears in the page's
        /// AllLetters.
        /// </summary>
        public char Letter = 'a';

        public override void OnGameFinish()
        {
            CompleteExercise();
        }

        public override int QuestionsCount()
        {
            return 1;
        }

        public override bool NeedShowAchivement()
        {
            return true;
        }

        public override int GetIndexLastUnlockedLetter()
        {
            return 26;
        }

        public override int GetCurrentLetterIndex()
        {
            // Casting PageBase to LearnSoundsPage throws InvalidCastException for any other page
            // type. IndexOf yields -1 when the letter is absent, for example an uppercase 'A' when
            // the list holds only lowercase letters.
            var letters = ((LearnSoundsPage)PageBase).AllLetters;
            return letters.IndexOf(Letter.ToString());
        }

        public override bool NeedShowPrevNextButtons()
        {
            return false;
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
