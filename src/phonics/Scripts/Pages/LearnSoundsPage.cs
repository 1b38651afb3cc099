/*
 * Runs a letter-sound screen: a 3D cube shows one letter on four faces, the child turns it by
 * dragging sideways, and the face that settles in front is voiced. Touch reports flow through
 * OnTouchManipulated into rotation, ReleaseCube and VoiceItemAndMarkFaceAsUnlocked, which marks
 * faces as heard. Once the cube reports itself unlocked, the letter is recorded as passed, new
 * balloons pop, the progress bar animates and FinalizeRound either ends the game or returns touch.
 * Next and Prev move CurrentLetterIndex within the unlocked range and swap faces through
 * AnimateNextCube, while repeating hand hints prompt the child toward the cube or the Next button
 * and stop when the child acts. OnNavigatedTo creates the Next-button hint that later Start and
 * Stop calls dereference, so it must run before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.App;
using Assets.FenvilorLib.Unity3D.HandHint.Swipe;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.Input;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Timer;
using global::phonics.Scripts.Pages.MakeWords;
using NGUI.Scripts.UI;
using phonics.Scripts.DataStorage;
using phonics.Scripts.Pages;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Screen = UnityEngine.Screen;
using Timer = System.Timers.Timer;

namespace phonics.Scripts.Pages
{
    public class LearnSoundsPage : RewardablePageBase
    {
        /// <summary>
        /// One balloon per passed letter: ShowBaloons turns on balloon i when i is below the
        /// last-unlocked index, so with index 3 balloons 0 to 2 are visible.
        /// </summary>
        public List<GameObject> Baloons;
        public string FolderForegrounds = "Images/Cubes1&2/Cube/";
        public PointerManipulationReporter TouchReporter;
        public BoxCollider2D CubeTouchRegion;
        public Curtan Curtan;
        public TapHandHint HintHandNext;
        private RepeatHint _nextButtonHintHand;
        public SwipeHandHint CubeHandHint;
        private RepeatHint _cubeRepeatHandHint;
        /// <summary>
        /// Zero-based index into AllLetters; Next and Prev may push it one step out of range, and
        /// SetLetter wraps it back into 0..maxLetterIndex.
        /// </summary>
        public int CurrentLetterIndex;
        public string NameFormat = "{0}_{1}";
        public Vector3 StartPositionActivTouch;
        public float StartManipulationAngle;
        /// <summary>
        /// Degrees of turn per full screen width of drag; at 700, a drag of one tenth of the screen
        /// would give 70 degrees, which is past the 30-degree cap in OnTouchManipulated.
        /// </summary>
        public int RotationCoeff = 700;
        public UIPanel BackPanel;
        public LearnSoundsTasksManager TasksManager;
        [NonSerialized] public List<string> AllLetters = new List<string>();

        /// <summary>
        /// Face name voiced last, used to skip repeating the sound when the cube settles back on
        /// the face already heard.
        /// </summary>
        private string _lastSoundedItem;

        /// <summary>
        /// Id of the pointer currently turning the cube, or null when no drag is tracked; only that
        /// pointer's events are followed.
        /// </summary>
        private int? _activPointerIndex;
        /// <summary>
        /// Largest distance in pixels from the screen centre at which a touch-down can still count
        /// as a tap; InitPage sets it to 16.6% of screen width, about 179 px on a 1080 px wide
        /// screen.
        /// </summary>
        private float _clickNearlyCubeDelta;
        private DateTime _startTimeActivTouch;
        /// <summary>
        /// TapDetected requires the touch to last under this many seconds and the cube to turn less
        /// than ClickDeltaAngle degrees.
        /// </summary>
        private const float ClickTimeDeltaSec = 0.4f;
        private const int ClickDeltaAngle = 40;
        private Storyboard _baloonsAnimation;

        /// <summary>
        /// True from OnNavigatedTo until the first touch event; while it is true the cube rests at
        /// 46 degrees, and the first touch snaps it to 0 instead of rotating it.
        /// </summary>
        private bool _isFirstRan;
        /// <summary>
        /// Cleared after the first curtain opening, so the intro cue and the immediate hand hint
        /// play once per page instance.
        /// </summary>
        private bool _isFirstIntro = true;
        /// <summary>
        /// Makes the first Next-button hint wait 2 seconds and later ones 7.
        /// </summary>
        private bool _isFirstNextHint = true;
        private Cube3D _cube3D;
        private INativePlugin _nativePlugin;
        public Slider Slider;
        public Text Text;

        public void SliderEvent(float value)
        {
            RotationCoeff = 700;
        }

        /// <summary>
        /// Shared by Next and Prev after they change CurrentLetterIndex: hints stop and buttons go
        /// gray during the move, SetLetter and the voicing lambda are handed to MoveDownAndUp, and
        /// the cube hint is rescheduled at 10 s.
        /// </summary>
        private void AnimateNextCube()
        {
            StopRepeatNextButtonHintHand();
            StopRepeatCubeHandHint();
            MakeNavigationButtonsGray();
            _cube3D.MoveDownAndUp(SetLetter, () =>
            {
                // Voices the new front face with the last-sound check off, since the letter has
                // just changed.
                VoiceVisibleItemAndGetDuration(false);
                ShowHideButtons();
                MakeNavigationButtonsColorful();
            });

            PlayRepeatCubeHandHint(TimeSpan.FromSeconds(10));
        }

        private void SetLetter()
        {
            // The highest reachable index is the last-unlocked index capped at 25, so the newest
            // unlocked letter is playable. Example: with last unlocked 3, Next from 3 gives 4,
            // which wraps to 0, and Prev from 0 gives -1, which wraps to 3.
            var maxLetterIndex = Math.Min(AllLetters.Count - 1, TasksManager.GetIndexLastUnlockedLetter());

            if (CurrentLetterIndex < 0)
            {
                CurrentLetterIndex = maxLetterIndex;
            }
            if (CurrentLetterIndex > maxLetterIndex)
            {
                CurrentLetterIndex = 0;
            }
            //UNITY WORKAROUND!!!
            //Почему-то если не сбрасывать угол с которого началась кручение, при переходе к следующей букве начинает неправильно вращаться кубик.
            //Это фикс решает проблему.
            if (!_isFirstRan)
            {
                _cube3D.SetAngle(0);
            }

            // Faces are reloaded and their unlocked flags reset on every letter change, so
            // progress on a half-turned cube does not carry over.
            var letter = AllLetters[CurrentLetterIndex];
            SetCubeFaces(letter);

            // Persists the index, so the option holds the letter last shown.
            Application.AppOptions.LearnSounds_CurrentLetterIndex = CurrentLetterIndex;
        }

        private void ShowHideButtons()
        {
            // Next shows only for letters below the last-unlocked index, or when all letters are
            // unlocked; with last unlocked 3, Next stays hidden on letter 3 until it is passed.
            // Prev shows after the first letter, and on the first one too once all are unlocked,
            // so the child can wrap backwards.
            NextButton.SetActive((CurrentLetterUnlocked || AllLettersUnlocked) && TasksManager.NeedShowPrevNextButtons());
            PrevButton.SetActive((CurrentLetterIndex > 0 || AllLettersUnlocked) && TasksManager.NeedShowPrevNextButtons());
        }

        private bool AllLettersUnlocked
        {
            // True once the last-unlocked index reaches the letter count, 26.
            get { return AllLetters.Count <= TasksManager.GetIndexLastUnlockedLetter(); }
        }
        private bool CurrentLetterUnlocked
        {
            // The current letter counts as passed when it lies below the last-unlocked index.
            get { return CurrentLetterIndex < TasksManager.GetIndexLastUnlockedLetter(); }
        }

        #region EntryPoint methods

        public override void SetTasksManager(Assets.FenvilorLib.Unity3D.Modulario.TasksManagerBase tasksManager)
        {
            TasksManager = (LearnSoundsTasksManager)tasksManager;
        }

        public override RewardablePageTasksManager GetTasksManager()
        {
            return TasksManager;
        }

        public override void SetServiceButtons()
        {
            GetTasksManager().SetNavigationButtons(new[] { HomeButton.gameObject }, gameObject.scene, Position.LeftTop);
        }

        #endregion

        protected override void InitPage()
        {
            base.InitPage();

            // Character codes 97 to 122 are 'a' to 'z', giving 26 one-letter strings; the list is
            // rebuilt, so a repeated init does not duplicate letters.
            AllLetters = new List<string>();
            for (var i = 97; i <= 122; i++)
            {
                AllLetters.Add(((char)i).ToString());
            }

            // The cube belongs to the application object; this page shows and turns it, and
            // OnNavigatedFrom hides it and returns it to its initial position.
            _cube3D = ((phonics.Scripts.Application)Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current).CubeForActivity1;

            // Buttons only step the index; SetLetter, reached through AnimateNextCube, wraps it
            // into the unlocked range.
            NextButton.AddComponent<UIButtonSimple>().Click += (sender, args) =>
            {
                CurrentLetterIndex++;
                AnimateNextCube();
            };

            PrevButton.AddComponent<UIButtonSimple>().Click += (sender, args) =>
            {
                CurrentLetterIndex--;
                AnimateNextCube();
            };

            TouchReporter.Manipulated += OnTouchManipulated;
            //Ограничение на тап объекта (расстояние от центра при котором TouchDown будет стартом тапа)
            _clickNearlyCubeDelta = Screen.width * 0.166f;
            // Balloons are matched to progress without animation here, so only balloons added
            // during play animate later.
            ShowBaloons(false);

            Calculate3DCameraFieldOfView();
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            Curtan.Close();

            TouchReporter.enabled = false;
            // When all letters are unlocked, resume the letter TasksManager reports; otherwise
            // jump to the newest unlocked letter, the one still to be passed.
            CurrentLetterIndex = AllLettersUnlocked ? TasksManager.GetCurrentLetterIndex() : TasksManager.GetIndexLastUnlockedLetter();
            SetLetter();
            ShowHideButtons();

            // Set after SetLetter so the cube rests at 46 degrees; with _isFirstRan set, the first
            // touch animates it back to 0 and voices the front face.
            _cube3D.SetAngle(46);
            _isFirstRan = true;

            // Must run before any Start or Stop of the Next-button hint, since those dereference
            // _nextButtonHintHand.
            InitRepeatNextButtonHintHand();

            Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff();
            Application.AppMediaPlayer.PlayParkAmbience();

            //EXTERNAL
            BackPanel.gameObject.layer = LayerMask.NameToLayer("UI");
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            _cube3D.RootLayout.SetActive(true);

            TouchReporter.enabled = false;//чтобы отловит клик по кубику, если игрок кликнул не дождавшись появления baloons
            // Touch comes back only when the curtain has fully opened.
            Curtan.OpenAnimation(() =>
            {
                TouchReporter.enabled = true;
                // On the first visit the cue and the hand hint play at once and the hint repeats
                // after 15 s; on later visits the first hint waits 6 s.
                if (_isFirstIntro)
                {
                    //Поиграем нотку-намек
                    _isFirstIntro = false;
                    Application.AppMediaPlayer.PlaySound("LearnSounds/turnabcblock");

                    //Запуск анимации руки с кубиком
                    PlayCubeHandHint();
                    //После проигрывания нотки, запустим намек на таймер
                    PlayRepeatCubeHandHint(TimeSpan.FromSeconds(15));
                }
                else
                {
                    PlayRepeatCubeHandHint(TimeSpan.FromSeconds(6));
                }
            });
        }

        public override void OnNavigatedFrom()
        {
            // Teardown order: the curtain shuts and the shared cube is hidden, pending timers and
            // storyboards are destroyed, touch and the tracked pointer are cleared, audio stops,
            // the cube is reset, and the base handler runs last.
            Curtan.Close();
            _cube3D.RootLayout.SetActive(false);

            CancelAllAnimations();
            StopRepeatNextButtonHintHand();

            TouchReporter.enabled = false;
            _activPointerIndex = null;

            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();

            _cube3D.SetInitPosition();

            CubeHandHint.Stop();

            base.OnNavigatedFrom();
        }

        private void Calculate3DCameraFieldOfView()
        {
            // The vertical field of view narrows as the screen widens: 16:9 gives 70/1.78 + 8 ≈
            // 47.4 degrees, and 4:3 gives 70/1.33 + 8 = 60.5 degrees.
            var aspect = ((float)Screen.width / Screen.height);
            _cube3D.Camera.fieldOfView = ((70 / aspect) + 8);
        }

        /// <summary>
        /// Syncs balloon visibility with the last-unlocked index and, when showAnimation is set,
        /// pops only the balloons that just turned on; the callback runs on every path, either
        /// directly or after the animation.
        /// </summary>
        private void ShowBaloons(bool showAnimation, Action callback = null)
        {
            var newBaloons = new List<GameObject>();
            var letterIndex = TasksManager.GetIndexLastUnlockedLetter();
            for (var i = 0; i < Baloons.Count; i++)
            {
                var baloon = Baloons[i];
                var isActiv = i <= letterIndex - 1;
                var wasActiv = baloon.activeSelf;
                baloon.SetActive(isActiv);
                // A balloon counts as new only when it goes from hidden to shown, so balloons
                // already visible never re-animate.
                if (!wasActiv && isActiv)
                {
                    newBaloons.Add(baloon);
                }
            }
            if (showAnimation)
            {
                AnimateBaloons(newBaloons, callback);
            }
            else
            {
                if (callback != null)
                {
                    callback();
                }
            }
        }

        private void AnimateBaloons(List<GameObject> baloons, Action callback)
        {
            // With no new balloons there is no sound and no animation, but the callback still runs
            // so the finishing flow continues.
            if (!baloons.Any())
            {
                if (callback != null)
                {
                    callback();
                }
                return;
            }
            Application.AppMediaPlayer.PlaySoundEffect(
                "learn_letter_sounds/learn_letter_sounds_baloon_appear2",
                false
            );
            var transforms = baloons.Select(b => b.transform).ToList();
            // Scales from 70% to full size over 500 ms; the BackEase out curve overshoots slightly
            // before settling at 1.
            var animation = new DoubleAnimation
            {
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(500),
                From = 0.7f,
                To = 1f,
                EasingFunction = new BackEase
                {
                    EasingMode = EasingMode.EaseOut
                }
            };
            animation.Tick += (scaleCoeff) =>
            {
                foreach (var t in transforms)
                {
                    t.localScale = Vector2.one * (float)scaleCoeff;
                }
            };
            // Only one balloon storyboard exists at a time; a running one is destroyed before its
            // replacement is added.
            if (_baloonsAnimation != null)
            {
                Destroy(_baloonsAnimation);
            }
            _baloonsAnimation = gameObject.AddComponent<Storyboard>();
            _baloonsAnimation.Children.Add(animation);
            _baloonsAnimation.Completed += (sender, args) =>
            {
                if (callback != null)
                {
                    callback();
                }
            };
            _baloonsAnimation.Begin();
        }

        private void OnTouchManipulated(object sender, List<Pointer> points)
        {
            // The first touch after navigation only starts the snap from 46 to 0 degrees and
            // voices the front face with the repeat check off; the hint restarts at 5 s.
            if (_isFirstRan)
            {
                _isFirstRan = false;
                _cube3D.AnimateToAngle(0, () => VoiceItemAndMarkFaceAsUnlocked(false));

                StopRepeatCubeHandHint();
                PlayRepeatCubeHandHint(TimeSpan.FromSeconds(5));
            }

            // Events that arrive while the cube is animating are dropped, so a drag cannot fight
            // the snap or move animations.
            if (_cube3D.AnimationRan)
            {
                return;
            }

            if (!_activPointerIndex.HasValue)
            {
                // A drag begins only on a touch-down inside CubeTouchRegion, converted to world
                // space through the main camera; the start time, position and angle are kept for
                // TapDetected and for relative rotation.
                var p = points.FirstOrDefault(point => point.Action == PointerActionEnum.Down);
                if (p != null && CubeTouchRegion.OverlapPoint(Camera.main.ScreenToWorldPoint(p.Position)))
                {
                    _startTimeActivTouch = DateTime.Now;
                    _activPointerIndex = p.Id;
                    StartPositionActivTouch = p.Position;
                    StartManipulationAngle = _cube3D.GetAngle();
                }
            }

            if (_activPointerIndex.HasValue)
            {
                var p = points.FirstOrDefault(point => point.Id == _activPointerIndex);
                // The tracked pointer is missing from this report, so tracking ends without
                // calling ReleaseCube and no snap is started.
                if (p == null)
                {
                    _activPointerIndex = null;
                }
                else if (p.Action == PointerActionEnum.Up)
                {
                    _activPointerIndex = null;
                    // On lift, a quick, central, nearly unturned touch replays the front face with
                    // the repeat check off before the cube snaps to its nearest face.
                    if (TapDetected())
                    {
                        VoiceVisibleItemAndGetDuration(false);
                    }
                    ReleaseCube();
                }
                else if (p.Action == PointerActionEnum.Move)
                {
                    if (CubeTouchRegion.OverlapPoint(Camera.main.ScreenToWorldPoint(p.Position)))
                    {
                        StopRepeatCubeHandHint();
                        // Rotation is relative to the touch-down point, and a leftward drag gives
                        // a positive xDif. At RotationCoeff 700, moving more than 30/700 ≈ 4.3% of
                        // screen width (about 46 px on a 1080 px screen) exceeds 30 degrees; the
                        // angle is then fixed at 31 degrees from the start and the cube is
                        // released, ending the drag.
                        var xDif = StartPositionActivTouch.x - p.Position.x;
                        var deltaAngle = xDif / Screen.width * RotationCoeff;
                        if (Math.Abs(deltaAngle) > 30)
                        {
                            _cube3D.SetAngle(deltaAngle > 0
                                ? StartManipulationAngle + 31
                                : StartManipulationAngle - 31);
                            ReleaseCube();
                        }
                        else
                        {
                            _cube3D.SetAngle(StartManipulationAngle + xDif / Screen.width * RotationCoeff);
                        }
                    }
                    else
                    {
                        // Sliding out of the touch region also releases the cube.
                        ReleaseCube();
                    }
                }
            }
        }

        /// <summary>
        /// Snaps to the nearest face and voices it with the last-sound check on, so settling back
        /// on the face already heard stays silent; the hint is rescheduled at 10 s unless the whole
        /// cube is unlocked.
        /// </summary>
        private void ReleaseCube()
        {
            _cube3D.AnimateToNearestAngle(() => VoiceItemAndMarkFaceAsUnlocked());
            _activPointerIndex = null;

            if (!_cube3D.IsUnlocked())
            {
                PlayRepeatCubeHandHint(TimeSpan.FromSeconds(10));
            }
        }

        private bool TapDetected()
        {
            // All three must hold: the touch lasted under 0.4 s, the touch-down lay within
            // _clickNearlyCubeDelta of the screen centre (not the cube region), and the cube
            // turned less than 40 degrees. Mathf.DeltaAngle takes the shortest signed difference,
            // so 350 and 10 degrees differ by 20.
            var time = DateTime.Now - _startTimeActivTouch;
            var xDif = StartPositionActivTouch.x - Screen.width * 0.5f;
            var yDif = StartPositionActivTouch.y - Screen.height * 0.5;
            var distanceFromCenter = Math.Sqrt(xDif * xDif + yDif * yDif);
            return
                time.TotalSeconds < ClickTimeDeltaSec &&
                distanceFromCenter < _clickNearlyCubeDelta &&
                Math.Abs(Mathf.DeltaAngle(StartManipulationAngle, _cube3D.GetAngle())) < ClickDeltaAngle;
        }

        /// <summary>
        /// Runs when a turn settles. It voices the face (subject to checkLastSound) and marks it
        /// once; when that completes the cube, it records the pass, persists counts, unlocks the
        /// next letter, blocks touch and schedules the finishing sequence after the sound.
        /// </summary>
        private void VoiceItemAndMarkFaceAsUnlocked(bool checkLastSound = true)
        {
            var duration = VoiceVisibleItemAndGetDuration(checkLastSound);
            // Faces already unlocked return here, so counting and rewards happen once per cube.
            if (_cube3D.GetVisibleFace().IsUnlocked)
            {
                return;
            }
            _cube3D.GetVisibleFace().IsUnlocked = true;

            if (_cube3D.IsUnlocked())
            {
                StopRepeatCubeHandHint();
                StopRepeatNextButtonHintHand();

                IncreasePassedLevelCount();
                // When a reward is due the buttons turn gray, and FinalizeRound later ends the
                // game instead of re-enabling touch.
                if (NeedShowAchivement())
                {
                    MakeNavigationButtonsGray();
                    RewardsDataManager.Instance.TryWinDecoration(GetType());
                }
                Application.AppOptions.LearnSounds_PassedLettersCountToReward = PassedLevelsCount;

                MarkCurrentLetterAsUnlocked();

                TouchReporter.enabled = false;
                // Waits for the voiced sound plus 0.1 s; the duration is zero when the sound was
                // skipped, so the sequence then starts after 0.1 s.
                ShowFinishingLetter(duration + TimeSpan.FromSeconds(0.1));
            }
        }

        private void MarkCurrentLetterAsUnlocked()
        {
            // Stores the count of passed letters, index + 1 capped at 26, and never lowers it:
            // passing letter index 2 while 5 is stored keeps 5.
            var newValue = Math.Min(AllLetters.Count, CurrentLetterIndex + 1);
            newValue = Math.Max(Application.AppOptions.LearnSounds_LastUnlockedLetter, newValue);
            Application.AppOptions.LearnSounds_LastUnlockedLetter = newValue;
        }

        private void ShowFinishingLetter(TimeSpan delay)
        {
            // One-shot timer whose tick destroys it first; DestroyOnDisable removes it if the page
            // object is disabled before it fires, and CancelAllAnimations destroys it on leaving.
            var dt = gameObject.AddComponent<DispatcherTimer>();
            dt.Interval = delay;
            dt.DestroyOnDisable = true;
            dt.Tick += (sender, args) =>
            {
                Destroy(dt);
                ShowBaloons(
                    true,
                    () =>
                    {
                        if (!NeedShowAchivement())
                        {
                            StartRepeatNextButtonHintHand();
                        }
                        // The progress bar animates after the balloons, and FinalizeRound then
                        // chooses between ending the game and returning control.
                        AnimateUpdateProgressBar(FinalizeRound, TimeSpan.FromSeconds(0.5));
                    }
                );
            };
            dt.Begin();
        }

        private void FinalizeRound()
        {
            if (NeedShowAchivement())
            {
                TasksManager.OnGameFinish();
            }
            else
            {
                ShowHideButtons();
                TouchReporter.enabled = true;
            }
        }

        private TimeSpan VoiceVisibleItemAndGetDuration(bool checkLastSound)
        {
            var face = _cube3D.GetVisibleFace();
            var soundName = face.Name;
            // Plays when the face changed or when the caller turns the check off; otherwise it
            // returns zero without any sound.
            if (_lastSoundedItem != soundName || !checkLastSound)
            {
                _lastSoundedItem = soundName;

                // A native plugin is fetched on each voiced call to read the device language and
                // country.
                _nativePlugin = new NativePluginFactory().GetNativePlugin();

                // Faces named z_1 and z_4 play a separate clip with an _US suffix when the device
                // locale is en-US, and the duration is read for the name actually played.
                var needUsLetterSound = (soundName == "z_1" || soundName == "z_4") &&
                                        _nativePlugin.Language() == "en" && _nativePlugin.Country() == "US";
                if (needUsLetterSound)
                {
                    soundName = soundName + "_US";
                }

                Application.AppMediaPlayer.PlaySound(soundName);
                return Application.AppMediaPlayer.GetSoundDuration(soundName);
            }
            return TimeSpan.Zero;
        }

        #region Hand Hints

        private void PlayCubeHandHint()
        {
            _cube3D.ShowTurnCubeHandHint();
            CubeHandHint.Play();
        }

        private void StopCubeHandHint()
        {
            _cube3D.StopTurnCubeHandHint();
            CubeHandHint.Stop();
        }

        /// <summary>
        /// Replaces any existing cube hint so only one repeats at a time: the first firing waits
        /// firstInterval, later ones 10 s, with hintNumber 3. Each firing shows the hand, plays the
        /// spoken cue and returns 4 s to RepeatHint.
        /// </summary>
        private void PlayRepeatCubeHandHint(TimeSpan firstInterval)
        {
            if (_cubeRepeatHandHint != null)
            {
                _cubeRepeatHandHint.Stop();
                _cubeRepeatHandHint.Destroy();
            }
            _cubeRepeatHandHint = new RepeatHint(
                gameObject,
                firstInterval,
                TimeSpan.FromSeconds(10),
                hintNumber: 3,
                timerAction: () => { PlayCubeHandHint(); Application.AppMediaPlayer.PlaySound("shared/Cube1+Cube2/turn_the_letter_cube"); return TimeSpan.FromSeconds(4); });
            _cubeRepeatHandHint.Start();
        }

        /// <summary>
        /// Stops but keeps the RepeatHint, which PlayRepeatCubeHandHint destroys when it replaces
        /// it; any visible hand is hidden as well.
        /// </summary>
        private void StopRepeatCubeHandHint()
        {
            if (_cubeRepeatHandHint != null)
            {
                _cubeRepeatHandHint.Stop();
            }
            StopCubeHandHint();
        }
        #endregion

        /// <summary>
        /// All four faces load the letter's images; only the near face starts unlocked, so the
        /// other three must be turned to complete the cube.
        /// </summary>
        private void SetCubeFaces(string letter)
        {
            _cube3D.NearFace.SetForeground(letter, NameFormat, FolderForegrounds);
            _cube3D.LeftFace.SetForeground(letter, NameFormat, FolderForegrounds);
            _cube3D.FarFace.SetForeground(letter, NameFormat, FolderForegrounds);
            _cube3D.RightFace.SetForeground(letter, NameFormat, FolderForegrounds);

            _cube3D.NearFace.IsUnlocked = true;
            _cube3D.LeftFace.IsUnlocked = false;
            _cube3D.FarFace.IsUnlocked = false;
            _cube3D.RightFace.IsUnlocked = false;
        }

        /// <summary>
        /// Destroys every DispatcherTimer and Storyboard on this object and its children, including
        /// the finishing-letter timer and the balloon storyboard.
        /// </summary>
        private void CancelAllAnimations()
        {
            var timers = gameObject.GetComponentsInChildren<DispatcherTimer>();
            var storyboards = gameObject.GetComponentsInChildren<Storyboard>();
            foreach (var t in timers)
            {
                Destroy(t);
            }
            foreach (var s in storyboards)
            {
                Destroy(s);
            }
        }
        private void ShowNextButtonHintHand()
        {
            // The target is read on each firing, so the hand follows the Next button's current
            // position.
            HintHandNext.TargetPosition = NextButton.transform.position;
            HintHandNext.Play();
        }
        private void InitRepeatNextButtonHintHand()
        {
            // Set up for a first hint after 9 s and repeats every 9 s, with hintNumber 3; nothing
            // starts here, and StartRepeatNextButtonHintHand overrides the first interval.
            _nextButtonHintHand = new RepeatHint(
              gameObject,
              TimeSpan.FromSeconds(9),
              TimeSpan.FromSeconds(9),
              hintNumber: 3,
              timerAction: () => { ShowNextButtonHintHand(); return TimeSpan.FromSeconds(3); });
        }
        private void StartRepeatNextButtonHintHand()
        {
            // Waits 2 s before the first hint on this page instance and 7 s on later calls.
            _nextButtonHintHand.StartWithFirstInterval(TimeSpan.FromSeconds(_isFirstNextHint ? 2 : 7));
            _isFirstNextHint = false;
        }
        private void StopRepeatNextButtonHintHand()
        {
            // Also stops a hand that is already playing, not just future repeats.
            _nextButtonHintHand.Stop();
            HintHandNext.Stop();
        }
    }
}
