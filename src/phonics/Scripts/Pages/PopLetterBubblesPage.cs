/*
 * Runs a letter-bubble popping game on top of RewardablePageBase. After the tasks manager's early
 * intro, a one-shot timer starts the first round. Each round picks a target letter, feeds correct
 * and incorrect letters to BubbleFactory, and starts the Bottle timer. A round ends either on the
 * twelfth correct tap or when the bottle timer runs out: remaining bubbles are popped, a spoken
 * score plays, the progress bar is animated, and then the game either finishes or a round bubble
 * in the next color waits for a tap to start the next round. Pausing sets the global
 * Time.timeScale to 0, and every exit path (back button, Escape, OnDestroy) restores it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Async;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.Internal;
using phonics.Scripts.Pages.PopLetterBubbles;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace phonics.Scripts.Pages
{
    public class PopLetterBubblesPage : RewardablePageBase
    {
        /// <summary>
        /// The target letter for the current round, set in StartRound and compared against each
        /// tapped bubble's Letter.
        /// </summary>
        public string                                  CurrentLetter;
        public BubbleFactory                           BubbleFactory;
        public int                                     CountCorrectAnswers;
        public Bottle                                  Bottle;
        /// <summary>
        /// A position in _colorNumbers, not a Bottle.Colors index itself; NextRound wraps it back
        /// to 0.
        /// </summary>
        public int                                     ColorIndex;
        public UIButtonSimple                          ButtonPause;
        public UIButtonSimple                          BackButton;
        public bool                                    IsGamePaused;
        /// <summary>
        /// True only between StartRound and RoundFinished; it blocks taps between rounds and
        /// decides whether unpausing restarts the drain sound.
        /// </summary>
        public bool                                    EnablePopLetterBubbles;
        public GameObject                              RightWall;
        public GameObject                              LeftWall;
        public PopLetterBubblesTasksManager            TasksManager;

        /// <summary>
        /// The order in which bottle color indices are used, with index 0 always first; it is
        /// rebuilt on each navigation by InitColors.
        /// </summary>
        private List<int>                              _colorNumbers = new List<int>();
        /// <summary>
        /// Live letter bubbles, kept in step by the factory's create/destroy callbacks and emptied
        /// when a round ends or the page is left.
        /// </summary>
        private readonly List<Bubble>                  _bubbles      = new List<Bubble>();
        /// <summary>
        /// Stays true until the first StartRound runs; it is passed to InitCurrentLetter and gates
        /// the late intro.
        /// </summary>
        private bool                                   _isFirstTask  = true;
        private DispatcherTimer                        _gameRunerTimer;
        /// <summary>
        /// The correct-tap count that ends a round early and earns the top result voice.
        /// </summary>
        private const int                              MaximumTotalResult = 12;
        private INativePlugin                          _nativePlugin;

        public override void SetTasksManager(TasksManagerBase tasksManager)
        {
            // Explicit cast, so passing any other TasksManagerBase subtype throws
            // InvalidCastException.
            TasksManager = (PopLetterBubblesTasksManager)tasksManager;
        }

        public override RewardablePageTasksManager GetTasksManager()
        {
            return TasksManager;
        }

        /// <summary>
        /// Runs once, from the base OnNavigatedTo on the first visit, so handlers are subscribed
        /// only once; TasksManager must already be set by then.
        /// </summary>
        protected override void InitPage()
        {
            base.InitPage();
            TasksManager.Init();
            
            _nativePlugin                   = new NativePluginFactory().GetNativePlugin();
            BubbleFactory.OnCreatedBubble   = bubble => _bubbles.Add(bubble);
            BubbleFactory.OnDestroyBubble   = bubble =>
            {
                _bubbles.Remove(bubble);
                Destroy(bubble.gameObject);
            };
            BubbleFactory.OnTapBubble       = BubbleOnClick;
            // The game is unpaused before navigating, so Time.timeScale is not left at 0 on the
            // next page.
            BackButton.Click                += delegate
                                            {
                                                if(IsGamePaused)
                                                    UnpauseGame();
                                                EntryPointBase.NavigationController.GoBack();
                                            };
            ButtonPause.Click               += delegate
                                            {
                                                if ( IsGamePaused )
                                                    UnpauseGame();
                                                else
                                                    PauseGame();
                                            };


        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            // Colors, bottle and bubbles are reset on every visit, not just the first, so a return
            // visit starts from a full bottle in color 0.
            _colorNumbers = InitColors();
            ColorIndex = 0;
            Bottle.SetColor(Bottle.Colors[_colorNumbers[ColorIndex]]);
            Bottle.StopTimerAndAnimation();
            Bottle.SetFullBottle();
            BubbleFactory.BubblesLayout.RemoveAllChild();
            _bubbles.Clear();
            Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            // The first round is delayed until the early intro has finished plus 500 ms; for
            // example, a 3 s intro starts play at 3.5 s.
            TimeSpan earlyIntroDuration = TasksManager.PlayEarlyIntro();
            // Destroys a timer left from an earlier visit so that re-entering does not start two
            // rounds.
            if (_gameRunerTimer != null)
                Destroy(_gameRunerTimer);
            _gameRunerTimer             = gameObject.AddComponent<DispatcherTimer>();
            _gameRunerTimer.IsLooped    = false;
            _gameRunerTimer.Interval    = earlyIntroDuration + TimeSpan.FromMilliseconds(500);
            _gameRunerTimer.Tick        += delegate
                                        {
                                            Application.AppMediaPlayer.PlaySoundEffect("bubbles/identify_sounds_bottle_drain", false, true, 0.6f);
                                            StartRound();
                                            // Assigned only after the first round starts; later
                                            // rounds reuse this same handler.
                                            Bottle.OnTimeFinished = RoundFinished;
                                        };
            _gameRunerTimer.Begin();
            PlaceWalls();
        }

        public override void OnNavigatedFrom()
        {
            // Stops spawning and removes every bubble object before the sound shutdown and the
            // base cleanup.
            _bubbles.Clear();
            BubbleFactory.Stop();
            BubbleFactory.BubblesLayout.gameObject.RemoveAllChild();
            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();
            base.OnNavigatedFrom();
        }

        protected override void OnDestroy()
        {
            // Time.timeScale is global, so a page destroyed while paused would otherwise leave the
            // whole app frozen.
            if ( IsGamePaused )
                UnpauseGame();
        }

        protected override void Update()
        {
            // Escape only resumes a paused game here; it never pauses.
            if (Input.GetKeyDown(KeyCode.Escape))
                if (IsGamePaused)
                    UnpauseGame();
            base.Update();
        }

        private void UnpauseGame()
        {
            IsGamePaused                                = false;
            // Resets the global time scale that PauseGame zeroed.
            Time.timeScale                              = 1f;
            var imageButtonSimple                       = ButtonPause.GetComponent<UIImageButtonSimple>();
            imageButtonSimple.NormalSpriteName          = "button_pause_normal";
            imageButtonSimple.PressedSpriteName         = "button_pause_pressed";
            imageButtonSimple.TargetUiSprite.spriteName = "button_pause_normal";
            // Restarts the drain loop that PauseGame stopped, if a round is running.
            if (EnablePopLetterBubbles)
                Application.AppMediaPlayer.PlaySoundEffect("bubbles/identify_sounds_bottle_drain", false, true, 0.6f);
        }

        private void PauseGame()
        {
            // The looping drain sound is stopped explicitly; the button sprites then switch to the
            // play icon.
            Application.AppMediaPlayer.StopSoundEffect("bubbles/identify_sounds_bottle_drain");
            IsGamePaused            = true;
            // A scale of 0 freezes every time-scaled update and timer in the app until UnpauseGame
            // runs.
            Time.timeScale          = 0;
            var imageButtonSimple   = ButtonPause.GetComponent<UIImageButtonSimple>();
            imageButtonSimple.NormalSpriteName          = "button_play_normal";
            imageButtonSimple.PressedSpriteName         = "button_play_pressed";
            imageButtonSimple.TargetUiSprite.spriteName = "button_play_normal";
        }

        private void BubbleOnClick(Bubble bubble)
        {
            // Taps are ignored while paused or between rounds, which also stops extra taps after
            // the twelfth correct one.
            if ( bubble == null|| IsGamePaused || !EnablePopLetterBubbles )
                return;
            // A culture-sensitive, case-sensitive match; calling ToString on a string returns the
            // same string.
            if (bubble.Letter.Equals(CurrentLetter.ToString(), StringComparison.CurrentCulture))
            {
                bubble.Pop();
                CountCorrectAnswers++;
                // The twelfth correct tap ends the round at once, without waiting for the bottle
                // timer.
                if (CountCorrectAnswers >= MaximumTotalResult)
                    RoundFinished();
            }
            else
            {
                bubble.Error();
                // A wrong tap shows the bubble's error state and vibrates for 200 ms.
                _nativePlugin.Vibrate(200);
            }
        }


        private void PlaceWalls()
        {
            // Half the width of the orthographic view is size × aspect; for example, size 5 and
            // aspect 1.6 put the walls at x = −8 and x = 8.
            var   horzExtent        = -(Camera.main.orthographicSize*Camera.main.aspect);
            LeftWall.transform.position = new Vector3(horzExtent, 0);
            RightWall.transform.position = new Vector3(-horzExtent, 0);
        }

        /// <summary>
        /// Needs at least one bottle color. For example, with 4 colors, [1,2,3] is shuffled to
        /// something like [3,1,2], and then 0 is put at the front, giving [0,3,1,2].
        /// </summary>
        private List<int> InitColors()
        {
            var colorNumbers = new List<int>();
            for (var i = 0; i < Bottle.Colors.Count; i++)
                colorNumbers.Add(i);
            colorNumbers.Remove(0);
            colorNumbers.Shuffle();
            colorNumbers.Insert(0, 0);
            return colorNumbers;
        }

        /// <summary>
        /// Shows the between-rounds bubble in the next color. Tapping it (ignored while paused)
        /// pops it, restarts the drain sound and starts the round.
        /// </summary>
        private void StartRoundIntro()
        {
            var randomColor = _colorNumbers[ColorIndex];
            BubbleFactory.ColorIndex = randomColor;
            var roundBubble = BubbleFactory.CreateRoundBubble(delegate(Bubble bubble)
            {
                if (IsGamePaused)
                    return;
                bubble.Pop();
                Application.AppMediaPlayer.PlaySoundEffect("bubbles/identify_sounds_star_bubble");
                Application.AppMediaPlayer.PlaySoundEffect("bubbles/identify_sounds_bottle_drain", false, true, 0.6f);
                StartRound();
            });
            // This handler only destroys the object and does not touch _bubbles.
            roundBubble.OnDestroyBubble = delegate(Bubble delegatedBubble)
            {
                Destroy(delegatedBubble.gameObject);
            };
        }

        private void StartRound()
        {
            // The count and the tap gate are reset before the factory spawns, so no tap can land
            // on stale state.
            CountCorrectAnswers = 0;
            EnablePopLetterBubbles = true;
            var randomColor = _colorNumbers[ColorIndex];
            CurrentLetter = TasksManager.InitCurrentLetter(_isFirstTask);
            TimeSpan gameIntroTime = TimeSpan.FromMilliseconds(2000);
            // The letter intro is given a 2000 ms delay. The repeat button stays locked for the
            // intro plus that delay; for example, a 1.5 s intro locks it for 3.5 s, and on the
            // first task the late intro is given that same 3.5 s span.
            TimeSpan letterIntroDuration = TasksManager.PlayIntroForCurrentLetter(CurrentLetter, (int)gameIntroTime.TotalMilliseconds);
            if(_isFirstTask)
                TasksManager.PlayLateIntro(letterIntroDuration + gameIntroTime);
            LockAndUnlockRepeatButton(letterIntroDuration + gameIntroTime);
            // Cleared only after both InitCurrentLetter and the late-intro check have read it.
            _isFirstTask                    = false;
            BubbleFactory.CorrectAnswer     = CurrentLetter;
            BubbleFactory.IncorrectAnswers  = TasksManager.GetIncorrectAnswers();
            BubbleFactory.ColorIndex        = randomColor;
            BubbleFactory.Run();
            Bottle.SetColor(Bottle.Colors[randomColor]);
            Bottle.StartTimer();
        }

        private void RoundFinished()
        {
            // The repeat button is locked with no unlock timer until the next StartRound.
            LockRepeatButton();
            // A round with zero correct taps adds no progress and cannot trigger a reward.
            if (CountCorrectAnswers > 0)
                IncreasePassedLevelCount();
            if (NeedShowAchivement() && CountCorrectAnswers > 0)
            {
                MakeNavigationButtonsGray();
                RewardsDataManager.Instance.TryWinDecoration(GetType());
            }
            Application.AppMediaPlayer.StopSoundEffect("bubbles/identify_sounds_bottle_drain");
            BubbleFactory.Stop();
            Bottle.StopTimerAndAnimation();
            // Taps are disabled before the remaining bubbles are popped, so those pops cannot
            // score.
            EnablePopLetterBubbles = false;
            PopAllBubbles();
            _bubbles.Clear();
            // The spoken result depends on the count: 0 plays got0; 1 or 2 plays "you popped" plus
            // the number; 3–11 add "great" before it and "bubbles" after it; 12 or more plays the
            // maximum-score sound. Every branch ends by calling FinishRound.
            if (CountCorrectAnswers == 0)
            {
                Application.AppMediaPlayer.PlaySound("shared/got0", FinishRound, true);
            }
            else if (CountCorrectAnswers == 1)
            {
                // The number follows the voice after a 0.5 s gap; for example, a 1.2 s "you
                // popped" schedules number_1 at 1700 ms.
                TimeSpan numberVoiceDelay = PlayResultVoice(false) + TimeSpan.FromSeconds(0.5);
                Application.AppMediaPlayer.DeferredSoundPlay("numbers/number_" + 1, (int)numberVoiceDelay.TotalMilliseconds, false, FinishRound);
            }
            else if (CountCorrectAnswers == 2)
            {
                TimeSpan numberVoiceDelay = PlayResultVoice(false) + TimeSpan.FromSeconds(0.5);
                
                Application.AppMediaPlayer.DeferredSoundPlay("numbers/number_" + 2, (int)numberVoiceDelay.TotalMilliseconds, false);
                // "Bubbles" starts at 72% of the number's length; for example, with a 1700 ms
                // delay and a 1 s number_2, it starts at 2420 ms.
                Application.AppMediaPlayer.DeferredSoundPlay("Bubbles/bubbles_bubbles",
                    (int)numberVoiceDelay.TotalMilliseconds + (int)(Application.AppMediaPlayer.GetSoundDuration("numbers/number_" + 2).TotalMilliseconds * 0.72f), false, FinishRound);
            }
            else if (CountCorrectAnswers < MaximumTotalResult)
            {
                TimeSpan numberVoiceDelay = PlayResultVoice(true) + TimeSpan.FromSeconds(0.5);
                string soundPath = "numbers/number_" + CountCorrectAnswers;
                Application.AppMediaPlayer.DeferredSoundPlay(soundPath, (int)numberVoiceDelay.TotalMilliseconds, false);
                Application.AppMediaPlayer.DeferredSoundPlay("Bubbles/bubbles_bubbles",
                    (int)numberVoiceDelay.TotalMilliseconds + (int)(Application.AppMediaPlayer.GetSoundDuration(soundPath).TotalMilliseconds * 0.72f), false, FinishRound);
            }
            else
            {
                Application.AppMediaPlayer.PlaySound("shared/complement_gotMaximum", FinishRound, true);
            }
        }

        /// <summary>
        /// Returns how long the lead-in speech lasts so the caller can schedule the number after
        /// it; with the complement, for example, 0.8 s + 0.5 s + 1.2 s = 2.5 s.
        /// </summary>
        private TimeSpan PlayResultVoice(bool needComplement)
        {
            TimeSpan result;
            if (needComplement)
            {
                Application.AppMediaPlayer.PlaySoundsLine("Bubbles/bubbles_great", "Bubbles/bubbles_youPopped");
                result = Application.AppMediaPlayer.GetSoundDuration("Bubbles/bubbles_great")
                    + TimeSpan.FromSeconds(0.5)
                    + Application.AppMediaPlayer.GetSoundDuration("Bubbles/bubbles_youPopped");
            }
            else
            {
                Application.AppMediaPlayer.PlaySound("Bubbles/bubbles_youPopped");
                result = Application.AppMediaPlayer.GetSoundDuration("Bubbles/bubbles_youPopped");
            }
            return result;
        }

        private void PopAllBubbles()
        {
            foreach (Bubble bubble in _bubbles)
                bubble.Pop();
            _bubbles.Clear();
        }

        /// <summary>
        /// Animates the progress bar with no delay. The base class runs the callback on a timer
        /// after the fill, and only then is the next step chosen.
        /// </summary>
        private void FinishRound()
        {
            AnimateUpdateProgressBar(() =>
            {
                bool isCompleted = NeedShowAchivement();

                // The game finishes only when the tasks manager reports the achievement and this
                // round scored; otherwise play continues with the next color.
                if (isCompleted && CountCorrectAnswers > 0)
                    OnGameFinish();
                else
                    NextRound();

            }, TimeSpan.Zero);
        }

        private void NextRound()
        {
            // _colorNumbers has Bottle.Colors.Count entries, so with 4 colors the index goes 3 → 4
            // and wraps to 0.
            ColorIndex++;
            if (ColorIndex >= Bottle.Colors.Count)
                ColorIndex = 0;
            StartRoundIntro();
        }

        protected override void RepeatTask()
        {
            // A repeat replays the letter intro with no delay and locks the button for exactly its
            // length.
            TimeSpan letterIntroDuration = TasksManager.PlayIntroForCurrentLetter(CurrentLetter, 0);
            LockAndUnlockRepeatButton(letterIntroDuration);
        }

    }
}
