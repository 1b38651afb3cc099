/*
 * Runs a vowel-shooting game. DuckSet shows ducks carrying letters, the player drags the WaterGun,
 * and on release the gun snaps to a nearby duck and fires. Hitting a duck whose first letter is in
 * the correct set raises the passed-level count and the score display. When the last correct duck
 * of a set falls, a new set is added; hitting a wrong duck plays an incorrect sound. InitPage
 * wires gun events and loads the letter sets. OnNavigatedTo resets the layout and score.
 * OnNavigatedToCompleted adds ducks and plays the intro sounds, showing the gun intro once. A
 * looping 7-second hint timer restarts on each release and stops when a drag starts or the
 * activity ends.
 */
using System;
using System.Linq;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.Timer;
using phonics.Scripts.Pages.IdentifyVowel;
using UnityEngine;

namespace phonics.Scripts.Pages
{
    public class IdentifyVowelPage : RewardablePageBase
    {
        public int MinCorrectLetters = 3;
        public int MaxCorrectLetters = 5;

        public int CountLetters = 7;
        public WaterGun WaterGun;
        public Scaler GameLayout;
        public DuckSet DuckSet;
        public GameDisplay GameDisplay;
        public IdentifyVowelTasksManager TasksManager;

        private DispatcherTimer _soundHintTimer;
        private DispatcherTimer _restartTimer;

        /// <summary>
        /// The cast throws if a manager of another type is passed in.
        /// </summary>
        public override void SetTasksManager(TasksManagerBase tasksManager)
        {
            TasksManager = (IdentifyVowelTasksManager)tasksManager;
        }

        public override RewardablePageTasksManager GetTasksManager()
        {
            return TasksManager;
        }

        protected override void InitPage()
        {
            base.InitPage();

            TasksManager.Init();
            _correctLetters = TasksManager.GetCorrectLetters();
            _incorrectLetters = TasksManager.GetIncorrectLetters();

            // On release the gun slides to the nearest standing duck and Fire runs when the slide
            // completes. If no duck stands within 150 units, MoveGunToDuck returns and no shot is
            // fired.
            WaterGun.OnUp += () =>
                                 {
                                     MoveGunToDuck(Fire);
                                     RestartSoundHint();
                                 };
            WaterGun.OnDragBegan += StopSoundHint;

            InitGame();
        }


        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            InitGame();
            // The display starts from the levels already passed, not from zero.
            GameDisplay.Reset(PassedLevelsCount);

            Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff();
            Application.AppMediaPlayer.PlayParkAmbience();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            // ShowIntro is added to the same multicast delegate, so it runs after the intro sounds
            // start. The option is set right away, so the intro shows only once even if the player
            // leaves early.
            Action showDucksCallback = () =>
            {
                var introSounds = TasksManager.GetIntroSounds();
                Application.AppMediaPlayer.PlaySoundsLine(introSounds);
                LockAndUnlockRepeatButton(introSounds);
            };
            if (!Application.AppOptions.IdentifyVowelIntroShowed)
            {
                showDucksCallback += ShowIntro;
                Application.AppOptions.IdentifyVowelIntroShowed = true;
            }

            DuckSet.AddDucks(GenerateLetters(), showDucksCallback);

            // The hint timer is created but not begun here. The first RestartSoundHint, on the
            // first release, starts it.
            InitSoundHint();
        }

        public override void OnNavigatedFrom()
        {
            DuckSet.Stop();
            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize ();
            base.OnNavigatedFrom();
        }

        private void InitGame()
        {
            DuckSet.Clear();
            GameLayout.Scale();
            // Scale runs first so the gun reads the updated localScale as its drag divisor.
            WaterGun.Init(GameLayout.transform.localScale.x);
        }

        private void Fire()
        {
            Application.AppMediaPlayer.PlaySoundEffect("identify_vowels/identify_vowels_water_gun_fire_CORRECTED", false);
            Vector2 currentPosition = WaterGun.transform.localPosition;
            var nearestDuck = GetNearestDuck(currentPosition);
            if (nearestDuck == null)
                return;

            var dx = Mathf.Abs(currentPosition.x - nearestDuck.transform.localPosition.x);
            // A shot counts only within 10 units horizontally of the nearest duck. Otherwise only
            // the fire sound plays.
            if (dx > 10f)
            {
                return;
            }

            if (IsCorrectLetter(nearestDuck))
            {
                IncreasePassedLevelCount();
                GameDisplay.DisplayCount = PassedLevelsCount;

                // This is checked after the increase, so the hit that reaches the goal triggers
                // FinishActivity once the duck's fall ends.
                if (NeedShowAchivement())
                {
                    LockRepeatButton();
                    GameDisplay.UpdateDisplay(TimeSpan.FromSeconds(0.75), true, () => AnimateUpdateProgressBar(null, TimeSpan.FromSeconds(0.5)));
                    nearestDuck.FallAnimation(FinishActivity);
                    WaterGun.FireAnimation(null);
                }
                else
                {
                    // The count is taken before the fall starts and includes the hit duck. A value
                    // of 1 therefore means this was the last standing correct duck, and new ducks
                    // are added when the jet animation ends.
                    var unfallenDuckCount = DuckSet.Ducks.Count(d => ! d.IsDown && IsCorrectLetter(d));
                    nearestDuck.FallAnimation(() => GameDisplay.UpdateDisplay(TimeSpan.FromSeconds(0.75), true, () => AnimateUpdateProgressBar(null, TimeSpan.FromSeconds(0.5))));

                    if (unfallenDuckCount == 1)
                        WaterGun.FireAnimation(() => DuckSet.AddDucks(GenerateLetters(), null));
                    else
                    {
                        RestartSoundHint();
                        WaterGun.FireAnimation(null);
                    }
                }
            }
            else
            {
                WaterGun.FireAnimation(null);
                // The repeat button stays locked for the length of the incorrect sound.
                var soundDuration = TasksManager.PlayIncorrectSound();
                LockAndUnlockRepeatButton(soundDuration);
            }
        }

        private bool IsCorrectLetter(Duck duck)
        {
            // Only the first character of the duck's letter is compared.
            return _correctLetters.Contains(duck.Letter[0]);
        }

        private void MoveGunToDuck(Action callback)
        {
            Vector2 currentPosition = WaterGun.transform.localPosition;
            var nearestDuck = GetNearestDuck(currentPosition);
            if (nearestDuck == null)
                return;

            var dx = Mathf.Abs(currentPosition.x - nearestDuck.transform.localPosition.x);
            // The gun only snaps to a duck within 150 units horizontally.
            if (dx > 150f)
                return;

            Application.AppMediaPlayer.PlaySoundEffect("identify_vowels/identify_vowels_water_gun_install", false);
            WaterGun.AnimateMoveTo(nearestDuck.transform.localPosition.x, callback);
        }

        private void FinishActivity()
        {
            MakeNavigationButtonsGray();
            RewardsDataManager.Instance.TryWinDecoration(GetType());

            // Every duck still standing is knocked down before the set leaves. The score blinks
            // once the ducks are gone.
            DuckSet.Ducks.Where(d => ! d.IsDown).ToList().ForEach(d => d.FallAnimation(null));
            DuckSet.GoAwayDucks(() => GameDisplay.ShowBlinkingAnimation());
            // NeedShowAchivement is read again after the sound, choosing between finishing the
            // game and restarting after a delay.
            Application.AppMediaPlayer.PlaySound("shared/complement_gotMaximum", () =>
                                                                                 {
                                                                                     if (NeedShowAchivement())
                                                                                         OnGameFinish();
                                                                                     else
                                                                                         RestartGame();
                                                                                 }, true, false);
            StopSoundHint();
        }

        /// <summary>
        /// Three seconds after Begin, a fresh duck set is added, the task manager restarts and the
        /// score display returns to 0.
        /// </summary>
        private void RestartGame()
        {
            if (_restartTimer != null)
                Destroy(_restartTimer);

            _restartTimer = gameObject.AddComponent<DispatcherTimer>();
            _restartTimer.Interval = TimeSpan.FromSeconds(3);
            _restartTimer.Tick += (sender, args) =>
                                      {
                                          DuckSet.AddDucks(GenerateLetters(), null);
                                          TasksManager.RestartGame();
                                          GameDisplay.Reset();
                                      };
            _restartTimer.Begin();
        }

        private void ShowIntro()
        {
            WaterGun.ShowIntro();
        }

        private System.Collections.Generic.List<char> GenerateLetters()
        {
            var totalCount = TasksManager.QuestionsCount() - PassedLevelsCount;
            // Range with an int upper bound excludes it, hence +1. For example, with 20 questions
            // and 17 passed, total is 3, so all 3 remaining are correct and 4 are incorrect out of
            // 7. With 10 passed, total is 10, so 3 to 5 correct letters are chosen at random.
            var correctCount = totalCount <= MaxCorrectLetters ? totalCount : UnityEngine.Random.Range(MinCorrectLetters, MaxCorrectLetters + 1);
            var incorrectCount = CountLetters - correctCount;

            var letters = new System.Collections.Generic.List<char>();

            for (var i = 0; i < correctCount; i++)
            {
                // Letters are drawn independently, so a letter can repeat within one set.
                letters.Add(_correctLetters.GetRandomItem());
            }
            for (var i = 0; i < incorrectCount; i++)
            {
                letters.Add(_incorrectLetters.GetRandomItem());
            }

            letters.Shuffle();

            return letters;
        }

        private Duck GetNearestDuck(Vector2 position)
        {
            // Picks the standing duck closest in 2D local position. With none standing, it returns
            // null.
            return DuckSet.Ducks
                .Where(d => !d.IsDown)
                .OrderBy(d => Vector2.Distance(position, d.transform.localPosition))
                .FirstOrDefault();
        }

        private System.Collections.Generic.List<char> _correctLetters = new System.Collections.Generic.List<char>();
        private System.Collections.Generic.List<char> _incorrectLetters = new System.Collections.Generic.List<char>();

        private void InitSoundHint()
        {
            if (_soundHintTimer != null)
                Destroy(_soundHintTimer);

            _soundHintTimer = gameObject.AddComponent<DispatcherTimer>();
            _soundHintTimer.IsLooped = true;
            _soundHintTimer.Interval = TimeSpan.FromSeconds(7);
            _soundHintTimer.Tick += (sender, args) => TasksManager.PlayHintSound();
        }

        private void StopSoundHint()
        {
            if (_soundHintTimer != null)
                _soundHintTimer.Stop();
        }

        /// <summary>
        /// Stop followed by Begin restarts the countdown, so the next hint plays 7 s after the
        /// latest release or shot.
        /// </summary>
        private void RestartSoundHint()
        {
            if (_soundHintTimer != null)
            {
                _soundHintTimer.Stop();
                _soundHintTimer.Begin();
            }
        }

        /// <summary>
        /// The repeat button replays the assignment voices and stays locked while they play.
        /// </summary>
        protected override void RepeatTask()
        {
            var soundVoices = TasksManager.GetRepeatAssignmentVoices();
            Application.AppMediaPlayer.PlaySoundsLine(soundVoices);
            LockAndUnlockRepeatButton(soundVoices);
        }
    }
}
