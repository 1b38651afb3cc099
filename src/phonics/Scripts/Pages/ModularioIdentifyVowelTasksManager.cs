/*
 * Runs the vowel-identification exercise as a module. Finishing the game completes the exercise,
 * and the hint sound does nothing. Passed-level progress always reads zero and is never stored.
 * Button setup hides every supplied navigation button, then places a home button and a
 * repeat-assignment button at the requested positions.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using phonics.Scripts.Pages;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenu(fileName = "ModularioIdentifyVowel", menuName = "Modulario/ModularioIdentifyVowel TasksManager", order = 13)]
    public class ModularioIdentifyVowelTasksManager : IdentifyVowelTasksManager
    {
        public override void OnGameFinish()
        {
            CompleteExercise();
        }

        public override void PlayHintSound()
        {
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

        /// <summary>
        /// The supplied existingButton is not used; the repeat button comes from
        /// InitRepeatAssignmentButton with the given action and position.
        /// </summary>
        public override void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene, Position buttonPosition = Position.LeftBottom)
        {
            InitRepeatAssignmentButton(action, scene, buttonPosition);
        }
    }
}
