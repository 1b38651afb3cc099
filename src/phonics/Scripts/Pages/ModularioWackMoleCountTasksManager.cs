/*
 * Runs the mole-counting variant of the whack-a-mole module. Init builds the base games and then a
 * count game that reports to OnCountGameFinish. The count game is shown first, and play starts
 * five seconds after its components appear. The intro speaks a lead-in clip, then the target
 * number and a closing clip.
 */
using System;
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
    [CreateAssetMenuAttribute(fileName = "ModularioWackMoleCount", menuName = "Modulario/ModularioWackMoleCount TasksManager",
        order = 17)]
    public class ModularioWackMoleCountTasksManager : ModularioWackMoleTasksManager
    {
        /// <summary>
        /// GetTargetCountOfMoles returns this value, and it is spliced into the intro clip name;
        /// for example, 100 gives Modulario/Numbers/WAM_Count_Number_100.
        /// </summary>
        public int TargetCountOfMoles = 100;
        private WakeMoleCountGame _wakeMoleCountGame;

        public override void Init(WackMolePage wackMolePage, DispatcherTimer reminderTimer)
        {
            // Must run first, because it creates the start timer that InitGame reuses.
            base.Init(wackMolePage, reminderTimer);
            _wakeMoleCountGame = new WakeMoleCountGame(wackMolePage, reminderTimer, OnCountGameFinish);
        }

        public override void StartFirstGame()
        {
            InitGame(_wakeMoleCountGame, TimeSpan.Zero, TimeSpan.FromSeconds(5));
        }

        public int GetTargetCountOfMoles()
        {
            return TargetCountOfMoles;
        }

        public override void PlayIntro()
        {
            // The number and closing clips are queued in the first clip's completion callback,
            // with 0.5 s and -0.2 s as the two timing arguments.
            Application.AppMediaPlayer.PlaySound("Modulario/WAM_Count_IntroA", () =>
                Application.AppMediaPlayer.PlaySoundsLine(TimeSpan.FromSeconds(0.5), TimeSpan.FromSeconds(-0.2f), "Modulario/Numbers/WAM_Count_Number_" + TargetCountOfMoles,
            "Modulario/WAM_Count_IntroB"), true, false);
        }
    }
}
