/*
 * Runs a timed whack-a-mole round on one configured number. The time game starts first, eight
 * seconds after its components show. Its answers come from CorrectLetter and IncorrectLetters
 * rather than from the alphabet. The intro plays two instruction clips and the number clip while
 * the repeat button is locked for that sequence. Repeating the task replays only the number.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;
using UnityEngine.SceneManagement;
using phonics.Scripts.StandardClasses;
using phonics.Scripts.Pages;
using phonics.Scripts.Pages.WackMole;
using Random = UnityEngine.Random;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenuAttribute(fileName = "ModularioWackMoleTimeNumber", menuName = "Modulario/ModularioWackMoleTimeNumber TasksManager", order = 16)]
    public class ModularioWackMoleTimeNumberTasksManager : ModularioWackMoleTasksManager
    {
        /// <summary>
        /// Also used in clip names; for example, "1" gives Modulario/Numbers/WAM_Count_Number_1.
        /// </summary>
        public string CorrectLetter = "1";
        public List<string> IncorrectLetters = new List<string>{ "2", "3", "4", };

        public override void StartFirstGame()
        {
            InitGame(WakeMoleTimeGame, TimeSpan.Zero, TimeSpan.FromSeconds(8));
        }

        /// <summary>
        /// IncorrectLetters is copied, so the game gets its own list. With a single correct answer,
        /// GetCorrectLetter always returns it, since any index modulo 1 is 0. No shuffle runs here.
        /// </summary>
        protected override void PrepareAnswersForTimeGame()
        {
            _incorrectLetters = new List<string>(IncorrectLetters);
            CorrectLetters = new List<string>{CorrectLetter};
            IndexCorrectLetter = 0;
        }

        public override void PlayIntro()
        {
            var sequence = new string[]
            {
                "Modulario/WAM_numbers_intro1",
                "Modulario/WAM_numbers_intro2",
                "Modulario/Numbers/WAM_Count_Number_" + CorrectLetter,
            };
            Application.AppMediaPlayer.PlaySoundsLine(sequence);
            // LockAndUnlockRepeatButtonAction must be set before PlayIntro runs; it receives the
            // same clip sequence.
            LockAndUnlockRepeatButtonAction(sequence);
        }

        public override void PlayRepeatTask()
        {
            var soundPath = "Modulario/Numbers/WAM_Count_Number_" + CorrectLetter;
            Application.AppMediaPlayer.PlaySound(soundPath);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene, Position buttonPosition = Position.LeftBottom)
        {
            InitRepeatAssignmentButton(action, scene, buttonPosition);
        }
    }
}
