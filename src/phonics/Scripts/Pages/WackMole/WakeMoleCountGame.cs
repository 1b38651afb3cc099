/*
 * Runs the counting variant: every tap on a mole counts, and the middle label and a spoken number
 * follow each tap. The game ends when the count reaches the target from the page's tasks manager.
 * A four-second reminder timer plays a hint until the first counted tap stops it.
 */
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.WackMole
{
    public class WakeMoleCountGame : WackMoleGameBase
    {
        public DispatcherTimer ReminderTimer;
        private int _displayCounter;
        private UILabel MiddleLabel;
        private int _targetCountOfMoles;

        public WakeMoleCountGame(WackMolePage wackMolePage, DispatcherTimer reminderTimer, System.Action onFinish) : base(wackMolePage, onFinish)
        {
            ReminderTimer = reminderTimer;
            MiddleLabel = wackMolePage.MiddleLabel;
            // The page's TasksManager must be a ModularioWackMoleCountTasksManager, or this cast
            // throws InvalidCastException.
            _targetCountOfMoles = ((ModularioWackMoleCountTasksManager)wackMolePage.TasksManager).TargetCountOfMoles;
        }

        public override void ShowGameConponents()
        {
            _displayCounter = 0;
            MiddleLabel.text = _displayCounter.ToString();

            WackMolePage.TasksManager.PlayIntro();
            
            ReminderTimer.Interval = System.TimeSpan.FromSeconds(4);
            // Removing before adding keeps one SoundReminderHint handler on the shared timer,
            // however many times the components are shown.
            ReminderTimer.Tick -= SoundReminderHint;
            ReminderTimer.Tick += SoundReminderHint;
        }

        public override void HideGameConponents()
        {
            ReminderTimer.Stop();
        }

        void SoundReminderHint(object sender, System.EventArgs e)
        {
            Application.AppMediaPlayer.PlaySound("WackMole/wam_10");
        }

        public override void StartGame()
        {
            base.StartGame();
            ReminderTimer.Begin();
        }

        void Finish()
        {
            Debug.Log("Finished: WakeMoleTimeGame !");
            ReminderTimer.Stop();

            if(OnFinish != null)
            {
                OnFinish();
            }

            Application.AppMediaPlayer.PlaySound("WackMole/wam_15");
        }

        public override void OnMoleTap(Mole mole)
        {
            if (BlockedTaps)
            {
                return;
            }

            ReminderTimer.Stop();

            mole.OnLampAndMoveDown(true);
            _displayCounter++;
            MiddleLabel.text = _displayCounter.ToString();
            // The clip name carries the new count, so the third tap plays WAM_Count_Number_3.
            Application.AppMediaPlayer.PlaySound("Modulario/Numbers/WAM_Count_Number_"+_displayCounter);

            // Taps are blocked before Finish, so taps on moles still up can't count past the
            // target.
            if (_displayCounter >= _targetCountOfMoles)
            {
                BlockedTaps = true;
                Finish();
            }
        }

        /// <summary>
        /// Every mole gets an empty string as its letter, because this game counts taps whatever
        /// the letter.
        /// </summary>
        public override string GetNextLetter()
        {
            return string.Empty;
        }
    }
}
