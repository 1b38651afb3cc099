/*
 * Runs a timed whack-a-mole round on one configured letter. The time game starts first, five
 * seconds after its components show. Its answers come from CorrectLetter and IncorrectLetters
 * instead of the alphabet. The intro plays an instruction clip followed by the letter clip while
 * the repeat button is locked for that sequence. Repeating the task replays only the letter.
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
    [CreateAssetMenuAttribute(fileName = "ModularioWackMoleTime", menuName = "Modulario/ModularioWackMoleTime TasksManager", order = 16)]
    public class ModularioWackMoleTimeTasksManager : ModularioWackMoleTasksManager
    {
        /// <summary>
        /// Spliced into the clip path, both in the intro and on repeat; for example, "a" plays
        /// MakeWords/letters/a.
        /// </summary>
        public string CorrectLetter = "a";
        public List<string> IncorrectLetters = new List<string>{ "b", "c", "d", };

        public override void StartFirstGame()
        {
            InitGame(WakeMoleTimeGame, TimeSpan.Zero, TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// Replaces the base alphabet setup. The copied IncorrectLetters become the wrong answers,
        /// and every GetCorrectLetter call returns the single CorrectLetter because index % 1 is 0.
        /// </summary>
        protected override void PrepareAnswersForTimeGame()
        {
            _incorrectLetters = new List<string>(IncorrectLetters);
            CorrectLetters = new List<string>{CorrectLetter};
            IndexCorrectLetter = 0;
        }

        public override void PlayIntro()
        {
            var letterSoundName = "MakeWords/letters/" + CorrectLetter;
            var sequence = new string[]
            {
                "Modulario/WAM_Timer_Instruction",
                letterSoundName
            };
            Application.AppMediaPlayer.PlaySoundsLine(sequence);
            LockAndUnlockRepeatButtonAction(sequence);
        }

        public override void PlayRepeatTask()
        {
            var soundPath = "MakeWords/letters/" + CorrectLetter;
            Application.AppMediaPlayer.PlaySound(soundPath);
        }

        public override void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene, Position buttonPosition = Position.LeftBottom)
        {
            InitRepeatAssignmentButton(action, scene, buttonPosition);
        }
    }
}
