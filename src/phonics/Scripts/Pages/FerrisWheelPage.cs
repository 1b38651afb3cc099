/*
 * Runs the ferris wheel game as a loop of wheel turns. OnNavigatedTo gives every cabin a word and
 * resets the page state, then OnNavigatedToCompleted starts the first turn. Each turn's Completed
 * handler calls OnCabinDown, which fills the balloons and plays the voices. A right tap goes
 * through OnRightLetter and FinishCurrentTask, either to the game finish or to another turn. These
 * steps share _cabinIndex, _balloonsEnabled and _introPlayed, and only one wheel Storyboard is
 * kept at a time, in _wheelAnimation.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Modulario;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages.FerrisWheel;
using UnityEngine;
using Object = System.Object;

namespace phonics.Scripts.Pages
{
    /// <summary>
    /// Ferris wheel page: the wheel turns one cabin down at a time, its word missing the last
    /// letter, and the child taps the balloon with that letter. A right letter shows the cabin's
    /// kid, enlarges the word and adds a star before the next cabin comes down.
    /// </summary>
    public class FerrisWheelPage : RewardablePageBase
    {
        #region Fields

        public GameObject Wheel;
        public List<Cabin> Cabins;
        /// <summary>
        /// The letter choices: each balloon's label shows a letter and takes the tap.
        /// </summary>
        public List<UILabel> Balloons;
        public FerrisWheelTasksManager TasksManager;

        /// <summary>
        /// Index of the cabin that is down or on its way down; -1 before the first turn of a visit,
        /// when CurrentCabin is null.
        /// </summary>
        private int _cabinIndex;
        /// <summary>
        /// Gate for balloon taps: it is cleared whenever the balloons are shown or hidden, and set
        /// only when a cabin's voice line ends.
        /// </summary>
        private bool _balloonsEnabled;
        /// <summary>
        /// Reset on each visit, so only the first cabin of a visit hears the intro.
        /// </summary>
        private bool _introPlayed;
        private Storyboard _wheelAnimation;

        #endregion

        private Cabin CurrentCabin
        {
            get { return _cabinIndex < 0 ? null : Cabins[_cabinIndex]; }
        }

        public override void SetTasksManager(TasksManagerBase tasksManager)
        {
            TasksManager = (FerrisWheelTasksManager)tasksManager;
        }

        public override RewardablePageTasksManager GetTasksManager()
        {
            return TasksManager;
        }

        #region Navigation

        protected override void InitPage()
        {
            base.InitPage();
            for (var i = 0; i < Balloons.Count; i++)
            {
                var balloonIndex = i;
                // The loop variable is copied so each handler keeps its own balloon index;
                // capturing i itself would give every handler the value left when the loop ends.
                UIEventListener.Get(Balloons[i].gameObject).onClick += go => OnBalloonClick(balloonIndex);
            }
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            ShowBalloons(false);
            TasksManager.PrepareTasks();
            foreach (var cabin in Cabins)
            {
                TasksManager.PrepareCabin(cabin);
                cabin.IsDown = false;
                cabin.EnableTouches = true;
            }
            // With -1, the first BringNextCabinDown steps to index 0.
            _cabinIndex = -1;
            _introPlayed = false;
            Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff();
            Application.AppMediaPlayer.PlayParkAmbience();
            Application.AppMediaPlayer.PlaySoundEffect(SoundName.FerrisWheelCarouselMusicEffect, false, true, 0.2f);
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            BringNextCabinDown();
        }

        public override void OnNavigatedFrom()
        {
            if (_wheelAnimation != null)
                Destroy(_wheelAnimation);
            foreach (var cabin in Cabins)
            {
                cabin.CancelAllAnimations();
            }
            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();
            base.OnNavigatedFrom();
        }

        #endregion

        #region Wheel

        /// <summary>
        /// Turns the wheel one cabin on, so cabin i is down at i * 360 / Cabins.Count degrees; a
        /// solved cabin coming round again gets a new word.
        /// </summary>
        private void BringNextCabinDown()
        {
            // Wraps round the cabins, e.g. with 6 cabins index 5 steps to 0.
            _cabinIndex = (_cabinIndex + 1) % Cabins.Count;
            if (CurrentCabin.IsSolved)
                TasksManager.PrepareCabin(CurrentCabin);

            // With 6 cabins the step is 60, so turning to cabin 2 goes from 60 to 120 degrees. On
            // the wrap to cabin 0 it goes from -60 to 0, so the wheel keeps turning the same way.
            var step = 360f / Cabins.Count;
            var rotation = new DoubleAnimation
            {
                From = (_cabinIndex - 1) * step,
                To = _cabinIndex * step,
                Duration = TimeSpan.FromSeconds(2)
            };
            rotation.Tick += (Object value) =>
            {
                Wheel.transform.localEulerAngles = new Vector3(0, 0, (Single) value);
            };

            // Any previous turn's Storyboard is removed before a new one is added, so two
            // animations never drive the wheel at once.
            if (_wheelAnimation != null)
                Destroy(_wheelAnimation);
            _wheelAnimation = gameObject.AddComponent<Storyboard>();
            _wheelAnimation.Children.Add(rotation);
            _wheelAnimation.Completed += delegate(Object sender, EventArgs args)
            {
                Application.AppMediaPlayer.StopSoundEffect(SoundName.FerrisWheelCarouselRotationEffect);
                OnCabinDown();
            };

            Application.AppMediaPlayer.PlaySoundEffect(SoundName.FerrisWheelCarouselEffect, false);
            Application.AppMediaPlayer.PlaySoundEffect(SoundName.FerrisWheelCarouselRotationEffect, false, true, 0.6f);
            _wheelAnimation.Begin();
        }

        /// <summary>
        /// The first cabin of a visit comes with the intro; the balloons take taps once the
        /// voices end.
        /// </summary>
        private void OnCabinDown()
        {
            var cabin = CurrentCabin;
            cabin.IsDown = true;

            // One letter is picked per balloon, and the right one sits at a random place among
            // them.
            var letters = TasksManager.GetLetterChoices(cabin.CorrectLetter, Balloons.Count);
            for (var i = 0; i < Balloons.Count; i++)
            {
                Balloons[i].text = letters[i];
            }
            ShowBalloons(true);

            // The choice is made before the flag is set, so the first cabin of a visit gets the
            // intro and later cabins get only their word.
            var sounds = _introPlayed ? new[] { cabin.WordSound } : TasksManager.GetIntroSounds(cabin);
            _introPlayed = true;
            // Taps stay blocked until the whole voice line has played.
            Application.AppMediaPlayer.PlaySoundsLine(() => { _balloonsEnabled = true; }, sounds);
            LockAndUnlockRepeatButton(sounds);
        }

        #endregion

        #region Balloons

        private void ShowBalloons(bool show)
        {
            // Both showing and hiding clear the gate, so fresh balloons wait for the next voice
            // line before taking taps.
            _balloonsEnabled = false;
            Balloons.ForEach(b => b.gameObject.SetActive(show));
        }

        private void OnBalloonClick(int balloonIndex)
        {
            // Taps during voices, during the wheel turn and after a right answer are ignored.
            if (!_balloonsEnabled)
                return;

            Application.AppMediaPlayer.PlaySoundEffect(SoundName.FerrisWheelBalloonClickEffect, false);
            if (Balloons[balloonIndex].text == CurrentCabin.CorrectLetter)
            {
                OnRightLetter();
            }
            else
            {
                Application.AppMediaPlayer.PlaySoundEffect(SoundName.FerrisWheelWrongBalloonEffect, false);
                var voice = TasksManager.GetIncorrectVoice();
                Application.AppMediaPlayer.PlaySound(voice);
                LockAndUnlockRepeatButton(voice);
            }
        }

        private void OnRightLetter()
        {
            var cabin = CurrentCabin;
            ShowBalloons(false);
            // Passes the cabin's one-based position.
            cabin.ShowKid(_cabinIndex + 1);
            Application.AppMediaPlayer.PlaySound(cabin.WordSound);
            // Progress goes up before the achievement check, so the check sees this answer
            // counted.
            IncreasePassedLevelCount();
            // On the cycle's last level the buttons are locked before the reward, so the child
            // cannot leave during it.
            if (NeedShowAchivement())
            {
                LockRepeatButton();
                MakeNavigationButtonsGray();
                RewardsDataManager.Instance.TryWinDecoration(GetType());
            }
            // The progress bar moves only after the word has grown, and then FinishCurrentTask
            // runs.
            cabin.AnimateEnlargeWord(() => AnimateUpdateProgressBar(FinishCurrentTask, TimeSpan.Zero));
        }

        private void FinishCurrentTask()
        {
            // The same check as in OnRightLetter decides whether to finish the game or turn to the
            // next cabin.
            if (NeedShowAchivement())
            {
                OnGameFinish();
            }
            else
            {
                // The finished cabin is marked as not down before the wheel carries it away.
                CurrentCabin.IsDown = false;
                BringNextCabinDown();
            }
        }

        #endregion

        protected override void RepeatTask()
        {
            // CurrentCabin is null before the first cabin arrives, and GetRepeatSounds then gives
            // only the repeat intro.
            var sounds = TasksManager.GetRepeatSounds(CurrentCabin);
            Application.AppMediaPlayer.PlaySoundsLine(sounds);
            LockAndUnlockRepeatButton(sounds);
        }
    }
}
