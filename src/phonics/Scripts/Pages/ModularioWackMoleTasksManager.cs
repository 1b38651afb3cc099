/*
 * Adapts the whack-a-mole manager for modules. Every game ending stops mole activity and goes
 * through OnGameFinish. OnGameFinish locks the repeat button and completes the exercise four
 * seconds later, using a timer attached to the page. A count-game hook is added, and navigation
 * buttons are hidden in favor of a home button.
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
    public class ModularioWackMoleTasksManager : WackMoleTasksManager
    {
        public override void OnGameFinish()
        {
            // LockRepeatButtonAction must be set before this runs; a null delegate here throws
            // NullReferenceException.
            LockRepeatButtonAction();
            // Each finish adds a new timer component to the page's GameObject, and
            // CompleteExercise runs on its tick after the 4-second interval.
            var autoCompleteTimer = PageBase.gameObject.AddComponent<DispatcherTimer>();
            autoCompleteTimer.DestroyOnDisable = true;
            autoCompleteTimer.Interval = TimeSpan.FromSeconds(4);
            autoCompleteTimer.Tick += (sender, args) =>
            {
                CompleteExercise();
            };
            autoCompleteTimer.Begin();
        }

        public override void OnTimeGameFinish()
        {
            StopMolesActivities();
            OnGameFinish();
        }

        /// <summary>
        /// Unlike the base, this ends the exercise after any word game without checking
        /// NeedShowAchivement.
        /// </summary>
        public override void OnWordGameFinish()
        {
            StopMolesActivities();
            OnGameFinish();
        }

        public virtual void OnCountGameFinish()
        {
            StopMolesActivities();
            OnGameFinish();
        }

        public override void SetNavigationButtons(GameObject[] navigationButtons, Scene scene, Position homeButtonPosition = Position.LeftTop)
        {
            foreach (var go in navigationButtons)
            {
                go.SetActive(false);
            }
            InitHomeButton(scene, homeButtonPosition);
        }
    }
}
