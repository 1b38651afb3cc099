/*
 * Hosts the whack-a-mole page: it owns the moles, the word labels and a looping 500 ms timer that
 * raises one idle mole per tick, and it turns pointer presses into mole taps. Both the letter for
 * each raised mole and each tap go through TasksManager.CurrentGame(), so the page itself holds no
 * game rules. Navigation hooks reset progress and moles on entry, start the first game once the
 * transition completes, and stop the moles and all sound on exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Input;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages.WackMole;
using UnityEngine;

namespace phonics.Scripts.Pages
{
    public class WackMolePage : RewardablePageBase
    {
        public List<Mole> Moles = new List<Mole>();
        public PointerManipulationReporter ManipulationReporter;
        public LampsTimer Timer;
        public UILabel PrefixLabel;
        public UILabel MiddleLabel;
        public UILabel SuffixLabel;

        public WackMoleTasksManager TasksManager;
        public DispatcherTimer MoleTimer;
        private DispatcherTimer _reminderTimer;

        private readonly TimeSpan _defaultInterval = TimeSpan.FromMilliseconds(500);

        public override bool CanShowProgressBar { get { return true; } } 

        protected override void InitPage()
        {
            base.InitPage();

            // Added once at page init and kept when disabled, so the same timer serves every game;
            // each tick calls CreateMole.
            MoleTimer = gameObject.AddComponent<DispatcherTimer>();
            MoleTimer.Interval = _defaultInterval;
            MoleTimer.DestroyOnDisable = false;
            MoleTimer.IsLooped = true;
            MoleTimer.Tick += (sender, args) =>
            {
                CreateMole();
            };

            ManipulationReporter.Manipulated += OnManipulation;

            // Handed to the tasks manager in Init; the page itself never starts it.
            _reminderTimer = gameObject.AddComponent<DispatcherTimer>();
            _reminderTimer.DestroyOnDisable = false;
            
            TasksManager.Init(this, _reminderTimer);    
        }

        private void OnManipulation(object sender, List<Pointer> pointers)
        {
            // Only pointers going down count. Their positions are converted to world space through
            // the NGUI camera so they can be tested against the moles.
            var downWorldPositions = pointers
               .Where(p => p.Action == PointerActionEnum.Down)
               .Select(p => UICamera.mainCamera.ScreenToWorldPoint(p.Position));

            // Among active moles, the one with the highest Depth that contains a press is chosen,
            // so overlapping moles yield only the front one.
            var mole = Moles
                .Where(m => m.IsActive)
                .OrderByDescending(m => m.Depth)
                .FirstOrDefault(m => m.IsPressed(downWorldPositions));

            if (mole != null && mole.IsActive)
            {
                // Cleared before the game is told, so the same mole cannot be reported again by a
                // later pointer event, and HideMolesAfterTap skips it.
                mole.IsActive = false;
                TasksManager.CurrentGame().OnMoleTap(mole);
            }
        }

        private void CreateMole()
        {
            // If the interval was made longer than 500 ms, the next tick restores it. Stop and
            // Begin restart the countdown with the restored value.
            if (MoleTimer.Interval > _defaultInterval)
            {
                MoleTimer.Stop();
                MoleTimer.Interval = _defaultInterval;
                MoleTimer.Begin();
            }

            var letter = TasksManager.CurrentGame().GetNextLetter();

            // Only idle moles that are not animating can be raised; when every mole is busy (late
            // hits keep moles up longer), this tick raises none.
            var idleMoles = Moles.Where(m => !m.IsActive && !m.IsAnimationRun).ToList();
            var randomMole = idleMoles.GetRandomItem();

            if (randomMole != null)
                randomMole.MoveUpAnimation(letter);
        }

        public override void OnNavigatedTo(object arg)
        {
            // The passed-level count is reset before base navigation runs, so progress starts from
            // zero on every visit.
            ResetPassedLevels();

            base.OnNavigatedTo(arg);

            Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff();
            Application.AppMediaPlayer.PlayParkAmbience();

            PrefixLabel.text = SuffixLabel.text = MiddleLabel.text = string.Empty;

            Moles.ForEach(m => m.Init());
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            // The first game starts only after the entry transition completes.
            TasksManager.StartFirstGame();
            TasksManager.LockAndUnlockRepeatButtonAction = LockAndUnlockRepeatButton;
            TasksManager.LockRepeatButtonAction = LockRepeatButton;
        }

        public override void OnNavigatedFrom()
        {
            // Moles stop before sounds and the media player are shut down; base navigation runs
            // last.
            TasksManager.StopMolesActivities();
            ProgressBar.gameObject.SetActive(false);

            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();

            base.OnNavigatedFrom();
        }

        public override void SetTasksManager(TasksManagerBase tasksManager)
        {
            // This is a cast, so passing any other TasksManagerBase throws InvalidCastException.
            TasksManager = (WackMoleTasksManager) tasksManager;
        }

        public override RewardablePageTasksManager GetTasksManager()
        {
            return TasksManager;
        }

        protected override void RepeatTask()
        {
            TasksManager.PlayRepeatTask();
        }
    }
}
