/*
 * Runs the timed variant: during the LampsTimer countdown the player taps moles showing the
 * correct letter, and each hit is counted on the middle label, while wrong letters only show the
 * incorrect light. The game ends either when the lamps run out or at 12 correct taps, and Finish
 * announces the result. GetNextLetter supplies letters for rising moles and mixes in incorrect
 * ones.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.WackMole
{
    public class WakeMoleTimeGame : WackMoleGameBase
    {
        private List<string> _incorrectLetters;
        private string _correctLetter;
        private int _displayCounter;
        public DispatcherTimer ReminderTimer;

        private UILabel MiddleLabel;
        LampsTimer Timer;

        const int MaximumTotalResult = 12;

        public WakeMoleTimeGame(WackMolePage wackMolePage, DispatcherTimer reminderTimer, System.Action onFinish) : base(wackMolePage, onFinish)
        {
            ReminderTimer = reminderTimer;

            MiddleLabel = wackMolePage.MiddleLabel;
            Timer = wackMolePage.Timer;
        }

        public override void ShowGameConponents()
        {
            // Init stops any leftover lamp countdown and relights every lamp before a new round.
            Timer.Init();

            _correctLetter = WackMolePage.TasksManager.GetCorrectLetter();
            _incorrectLetters = WackMolePage.TasksManager.GetIncorrectLetters();

            Debug.Log("_correctLetter:" + _correctLetter);

            _displayCounter = 0;
            MiddleLabel.text = _displayCounter.ToString();

            WackMolePage.TasksManager.PlayIntro();
            
            ReminderTimer.Interval = System.TimeSpan.FromSeconds(4);
            // Unsubscribing first means repeated shows leave only one hint handler.
            ReminderTimer.Tick -= SoundReminderHint;
            ReminderTimer.Tick += SoundReminderHint;
        }

        public override void HideGameConponents()
        {
            Timer.Init();
            ReminderTimer.Stop();
        }

        void SoundReminderHint(object sender, System.EventArgs e)
        {
            Application.AppMediaPlayer.PlaySound("WackMole/wam_10");
        }

        public override void StartGame()
        {
            base.StartGame();
            // Finish is passed as the lamps' onFinish, so running out of lamps ends the game the
            // same way as reaching the maximum.
            Timer.StartTimer(Finish);
            ReminderTimer.Begin();
        }

        void Finish()
        {
            Debug.Log("Finished: WakeMoleTimeGame !");
            Timer.StopTimer();
            ReminderTimer.Stop();

            if(OnFinish != null)
            {
                OnFinish();
            }

            // Picks the closing sound from the count. A count of zero plays got0, 12 or more plays
            // the maximum clip, and anything between plays wam_8 followed by the number, so a
            // count of 7 plays wam_8 then number_7.
            if (_displayCounter == 0)
            {
                Application.AppMediaPlayer.PlaySound("shared/got0");
            }
            else if (_displayCounter >= MaximumTotalResult)
            {
                Application.AppMediaPlayer.PlaySound("shared/complement_gotMaximum");
            }
            else
            {
                Application.AppMediaPlayer.PlaySoundsLine(new string[]{"WackMole/wam_8", "numbers/number_" + _displayCounter});
            }
        }

        public override void OnMoleTap(Mole mole)
        {
            if (BlockedTaps)
            {
                return;
            }
            if (mole.Letter == _correctLetter)
            {
                ReminderTimer.Stop();

                mole.OnLampAndMoveDown(true);
                _displayCounter++;
                MiddleLabel.text = _displayCounter.ToString();

                if (_displayCounter >= MaximumTotalResult)
                {
                    // Blocking taps first keeps further taps on moles still showing from adding to
                    // the result after Finish.
                    BlockedTaps = true;
                    Finish();
                }
            }
            else
            {
                // A wrong letter only shows the incorrect light; the count is unchanged and the
                // reminder keeps running.
                mole.OnLampAndMoveDown(false);
            }
        }

        public override string GetNextLetter()
        {
            // If no active mole shows an incorrect letter, the next one gets a random incorrect
            // letter; otherwise it gets the correct one. With three moles up that all show the
            // correct letter, the next mole shows an incorrect one.
            if (!Moles.Any(m => m.IsActive && m.Letter != _correctLetter))
            {
                return _incorrectLetters.GetRandomItem();
            }
            return _correctLetter;
        }
    }
}
