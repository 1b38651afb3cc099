/*
 * A letter-cube activity page: the child turns a 3D cube with horizontal swipes and drags letter
 * stickers onto its empty faces. Touch events arrive in OnTouchManipulated. With no gesture owned,
 * it first tries to hook a sticker and otherwise grabs the cube. On release it either matches the
 * sticker against the visible face or snaps the cube to its nearest angle. The fields
 * _activPointerIndex, ActivAnswer and _allowHookAnswer decide which gesture runs; animations clear
 * _allowHookAnswer until their callbacks set it again. Navigation runs OnNavigatedTo, then
 * OnNavigatedToCompleted (curtain, letter, intro), and later OnNavigatedFrom and
 * OnNavigatedFromCompleted for cleanup.
 */
namespace phonics.Scripts.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.FenvilorLib.Unity3D.Animations;
    using Assets.FenvilorLib.Unity3D.Helpers;
    using Assets.FenvilorLib.Unity3D.HandHint.Drag;
    using Assets.FenvilorLib.Unity3D.HandHint.Swipe;
    using Assets.FenvilorLib.Unity3D.HandHint.Tap;
    using Assets.FenvilorLib.Unity3D.Input;
    using Assets.FenvilorLib.Unity3D.Modulario;
    using Assets.FenvilorLib.Unity3D.NGUI.Input;
    using Assets.FenvilorLib.Unity3D.NGUI.Layout;
    using Assets.FenvilorLib.Unity3D.NGUI.Pages;
    using Assets.FenvilorLib.Unity3D.NativePlugins;
    using Assets.FenvilorLib.Unity3D.Tasks;
    using Assets.FenvilorLib.Unity3D.Timer;

    using phonics.Scripts.Pages.BuildBlocks;
    using phonics.Scripts.Pages.MakeWords;

    using UnityEngine;

    using NGUI.Scripts.UI;

    using Debug = UnityEngine.Debug;
    using Application = phonics.Scripts.Application;

    public class BuildLetterBlocksPage : RewardablePageBase
    {
        public BuildBlocks.LampsManager LampsManager;
        public PointerManipulationReporter TouchReporter;
        public BoxCollider2D CubeTouchRegion;
        public Curtan Curtan;

        public TapHandHint NextButtonHandHint;

        public SwipeHandHint TurnCubeHandHint;
        /// <summary>
        /// Repeating turn-the-cube hint; PlayRepeatCubeHandHint stops the previous instance before
        /// replacing it, so at most one repeater is ever referenced.
        /// </summary>
        private RepeatHint _cubeRepeatHandHint;

        public DragHandHint DragStickerHandHint;
        private RepeatHint _dragStickerRepeatHandHint;
        
        /// <summary>
        /// FolderForegrounds and NameFormat are always passed together to cube faces and
        /// AnswersManager to build sticker image names; names such as "z_1" elsewhere in this class
        /// follow the "{0}_{1}" pattern.
        /// </summary>
        public string FolderForegrounds = @"Images/Cubes1&2/Cube/";
        public string NameFormat = "{0}_{1}";

        public int CurrentLetterIndex;
        public string CurrentLetter;
        /// <summary>
        /// SetLetter resets this to 2 and each NextQuestion adds one; PlayVoiceHintToTurn reacts
        /// only to the values 2 and 3.
        /// </summary>
        public int QuestionIndex;

        [NonSerialized]
        public List<string> AllLetters;

        public AnswersManager AnswersManager;

        public CubeAnswer ActivAnswer;
        
        public Scaler GameLayout;
        public UIPanel BackPanel;

        /// <summary>
        /// Id of the pointer that owns the current gesture, either a sticker drag or a cube turn;
        /// null means the next event may start a new gesture.
        /// </summary>
        private int? _activPointerIndex;
        /// <summary>
        /// ClickTimeDeltaSec, _clickNearlyCubeDelta and ClickDeltaAngle are the three limits
        /// TapDetected checks before a cube touch counts as a tap.
        /// </summary>
        private const float ClickTimeDeltaSec = 0.4f;
        private float _clickNearlyCubeDelta;
        private const int ClickDeltaAngle = 40;
        /// <summary>
        /// Drop radius as a fraction of screen height: with 0.15 on a 1000-pixel-high screen, a
        /// sticker must land within 150 units of the target.
        /// </summary>
        public float EpsilonAnswerMatch = 0.150f;

        public BuildLetterBlocksTasksManager TasksManager;

        private DateTime _startTimeActivTouch;
        private Vector3 _startPositionActivTouch;
        private float _startManipulationAngle;
        private string _lastSoundedItem;
        private bool _isFirstRan;
        private DispatcherTimer _answersDelayTimer;
        /// <summary>
        /// While false, OnTouchManipulated does not try to pick up stickers; it is cleared whenever
        /// stickers animate or a cube is completed and set again in their completion callbacks.
        /// </summary>
        private bool _allowHookAnswer;
        private bool _cubeCompleted;
        private bool _isFirstIntro = true;
        private Cube3D _cube3D;
        private string _voiceHintToTurnSoundName;
        /// <summary>
        /// Time.time at which the voice line of the last grabbed sticker ends;
        /// ShowLampsAndGetDuration waits for it before showing lamps.
        /// </summary>
        private double _voiceAnswerEndTime;
        private List<string> _introSoundLine;
        private INativePlugin _nativePlugin;
        private RepeatHint _nextButtonHintHand;

        /// <summary>
        /// The RepeatHint is built with the caller's first interval, a ten-second span and a count
        /// of 3; each run shows the swipe hand, optionally speaks the turn instruction, and hands
        /// back a four-second span.
        /// </summary>
        private void PlayRepeatCubeHandHint(TimeSpan firstInterval, bool playVoice = true)
        {
            if (_cubeRepeatHandHint != null)
            {
                _cubeRepeatHandHint.Stop();
            }

            _cubeRepeatHandHint = new RepeatHint(gameObject, firstInterval, TimeSpan.FromSeconds(10), 3, () =>
            {
                PlayCubeHandHint();

                if (playVoice)
                {
                    Application.AppMediaPlayer.PlaySound(@"shared/Cube1+Cube2/turn_the_letter_cube");
                }

                return TimeSpan.FromSeconds(4);
            });

            _cubeRepeatHandHint.Start();
        }

        /// <summary>
        /// The cube's own hint and the swipe hand are always started together here and stopped
        /// together in StopCubeHandHint.
        /// </summary>
        private void PlayCubeHandHint()
        {
            _cube3D.ShowTurnCubeHandHint();
            TurnCubeHandHint.Play();
        }

        private void StopCubeHandHint()
        {
            _cube3D.StopTurnCubeHandHint();
            TurnCubeHandHint.Stop();
        }

        /// <summary>
        /// Stops the repeater and also any hint already on screen, since stopping the repeater
        /// alone does not call StopCubeHandHint.
        /// </summary>
        private void StopRepeatCubeHandHint()
        {
            if (_cubeRepeatHandHint != null)
            {
                _cubeRepeatHandHint.Stop();
            }

            StopCubeHandHint();
        }

        /// <summary>
        /// Unlike the cube hint, creation and start are split: InitRepeatDragStickerHandHint only
        /// builds the repeater, and the start here applies the caller's first interval.
        /// </summary>
        private void PlayRepeatDragStickerHandHint(TimeSpan firstInterval, bool playVoice = true)
        {
            InitRepeatDragStickerHandHint(playVoice);
            _dragStickerRepeatHandHint.StartWithFirstInterval(firstInterval);
        }

        private void InitRepeatDragStickerHandHint(bool playVoice)
        {
            if (_dragStickerRepeatHandHint != null)
            {
                _dragStickerRepeatHandHint.Stop();
            }

            // The callback reads AnswersManager.RightSticker on every run, so it follows whichever
            // sticker is correct for the current question, and gives it Depth 10, the same value a
            // hooked sticker gets.
            _dragStickerRepeatHandHint = new RepeatHint(gameObject, TimeSpan.FromSeconds(1.5), TimeSpan.FromSeconds(12), 3, () =>
            {
                CubeAnswer rightSticker = AnswersManager.RightSticker;
                rightSticker.Depth = 10;
                DragStickerHandHint.Init(rightSticker.transform.position, Vector2.zero, TimeSpan.FromSeconds(2), rightSticker.gameObject.transform);
                DragStickerHandHint.Play();

                if (playVoice)
                {
                    Application.AppMediaPlayer.PlaySoundsLine("BuildLetterBlocks/drag_the_sticker", GetLetterVoiceName(AllLetters[CurrentLetterIndex]));
                }

                // When the hand animation ends and the child is not holding that sticker, it is
                // animated back to its start, with hooking blocked until the move finishes.
                DragStickerHandHint.Stopped = () =>
                {
                    if (rightSticker != ActivAnswer)
                    {
                        if (rightSticker != null)
                        {
                            _allowHookAnswer = false;
                            rightSticker.MoveToStartAnimation(false, () => { _allowHookAnswer = true; });
                        }
                    }
                };

                return TimeSpan.FromSeconds(2);
            });
        }

        private void StopRepeatDragStickerHandHint()
        {
            if (_dragStickerRepeatHandHint != null)
            {
                _dragStickerRepeatHandHint.Stop();
            }

            DragStickerHandHint.Stop();
        }

        /// <summary>
        /// Clears the answers and destroys any pending NextQuestion timer so it cannot fire for the
        /// new letter; navigation buttons stay gray until the cube finishes its down-and-up move,
        /// during which SetLetter is passed in as a callback.
        /// </summary>
        private void InitTask()
        {
            AnswersManager.RemoveAllAnswers();
            
            if (_answersDelayTimer != null)
            {
                GameObject.Destroy(_answersDelayTimer);
            }
            
            StopNextButtonHintHand();
            MakeNavigationButtonsGray();
            _cube3D.MoveDownAndUp(SetLetter, () =>
                {
                    // After the move: restore buttons, speak the visible face, start the turn hint
                    // after four seconds and stop any drag hint left from the previous letter.
                    ShowHideButtons();
                    MakeNavigationButtonsColorful();
                    VoiceVisibleItem(false);
                    PlayRepeatCubeHandHint(TimeSpan.FromSeconds(4));
                    StopRepeatDragStickerHandHint();
                });
        }
        /// <summary>
        /// Wraps the index inside the unlocked range: with 26 letters and last unlocked index 5,
        /// lastIndex is 5, so Prev from 0 gives -1 and becomes 5, and Next from 5 gives 6 and
        /// becomes 0.
        /// </summary>
        private void SetLetter()
        {
            int lastIndex = Math.Min(AllLetters.Count - 1, TasksManager.GetIndexLastUnlockedLetter());

            if (CurrentLetterIndex < 0)
            {
                CurrentLetterIndex = lastIndex;
            }

            if (CurrentLetterIndex > lastIndex)
            {
                CurrentLetterIndex = 0;
            }

            // On the first run after navigation the cube keeps the angle 44 set in OnNavigatedTo;
            // the first touch then snaps it. Other runs reset it to 0.
            if (!_isFirstRan)
            {
                _cube3D.SetAngle(0);
            }

            CurrentLetter = AllLetters[CurrentLetterIndex];
            SetCubeFaces(CurrentLetter);
            // Persists the chosen letter so OnNavigatedTo can restore it once all letters are
            // unlocked.
            Application.AppOptions.BuildBlocks_CurrentLetterIndex = CurrentLetterIndex;
            QuestionIndex = 2;
            _allowHookAnswer = false;
            // Hooking stays off until the answers are shown; the callback also clears
            // _cubeCompleted for the new letter.
            AnswersManager.ShowAnswers(CurrentLetter, QuestionIndex, NameFormat, FolderForegrounds, AllLetters, () =>
                {
                    _allowHookAnswer = true;
                    _cubeCompleted = false;
                });
        }

        /// <summary>
        /// Converts the sticker's world position to screen-sized units by multiplying by half the
        /// screen height, then measures its distance to a point 12% of the height above the centre.
        /// Example: height 1000, target (0, 120); a sticker at world (0.1, 0.3) becomes (50, 150),
        /// distance about 58, below 150, so true.
        /// </summary>
        private bool IsAnswerNearlyCube()
        {
            const float targetX = 0;
            float targetY = Screen.height * 0.12f;
            Vector3 activAnswerCoordinate = ActivAnswer.transform.position * Screen.height * 0.5f;
            double x = activAnswerCoordinate.x;
            double y = activAnswerCoordinate.y;
            double delX = targetX - x;
            double delY = targetY - y;
            Debug.Log("dx:" + delX + " dy:" + delY);
            return (Math.Sqrt(delX * delX + delY * delY)) < (EpsilonAnswerMatch * Screen.height);
        }

        /// <summary>
        /// Both buttons need TasksManager.NeedShowPrevNextButtons; Next also needs the current
        /// letter to be below the last unlocked index, and Prev needs an index above 0. Either
        /// condition is waived once all letters are unlocked.
        /// </summary>
        private void ShowHideButtons()
        {
            NextButton.SetActive((CurrentLetterUnlocked || AllLettersUnlocked) && TasksManager.NeedShowPrevNextButtons());
            PrevButton.SetActive((CurrentLetterIndex > 0 || AllLettersUnlocked) && TasksManager.NeedShowPrevNextButtons());
        }

        /// <summary>
        /// True once the stored last unlocked index reaches 26, the value
        /// MarkCurrentLetterAsUnlocked writes after the letter z.
        /// </summary>
        private bool AllLettersUnlocked { get { return AllLetters.Count <= TasksManager.GetIndexLastUnlockedLetter(); } }

        private bool CurrentLetterUnlocked { get { return CurrentLetterIndex < TasksManager.GetIndexLastUnlockedLetter(); } }

        public override void SetTasksManager(TasksManagerBase tasksManager)
        {
            TasksManager = (BuildLetterBlocksTasksManager)tasksManager;
        }

        public override RewardablePageTasksManager GetTasksManager()
        {
            return TasksManager;
        }

        /// <summary>
        /// Builds the 26 lowercase letters a to z; the Next and Prev handlers only shift the index,
        /// leaving SetLetter to wrap it.
        /// </summary>
        protected override void InitPage()
        {
            base.InitPage();

            LampsManager.TasksManager = TasksManager;
            
            AllLetters = new List<string>();
            for (int charCode = 'a'; charCode <= 'z'; charCode++)
            {
                AllLetters.Add(((Char)charCode).ToString());
            }

            _cube3D = ((Application)Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current).CubeForActivity2;
            
            NextButton.AddComponent<UIButtonSimple>().Click += (sender, args) =>
{
    CurrentLetterIndex++;
    InitTask();
};
            PrevButton.AddComponent<UIButtonSimple>().Click += (sender, args) =>
{
    CurrentLetterIndex--;
    InitTask();
};

            TouchReporter.Manipulated += OnTouchManipulated;
            // Radius for TapDetected: 16.6% of the screen width, about 166 pixels on a
            // 1000-pixel-wide screen.
            _clickNearlyCubeDelta = Screen.width * 0.166f;

            Calculate3DCameraFieldOfView();
        }

        /// <summary>
        /// Touch and hooking stay disabled until the curtain opens in OnNavigatedToCompleted.
        /// </summary>
        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            
            Curtan.Close();
            TouchReporter.enabled = false;
            _allowHookAnswer = false;

            // With every letter unlocked, the saved letter is resumed; otherwise the page starts
            // on the newest unlocked letter.
            CurrentLetterIndex = AllLettersUnlocked ? TasksManager.GetCurrentLetterIndex() : TasksManager.GetIndexLastUnlockedLetter();
            _cube3D.SetAngle(44);
            // _isFirstRan makes the first touch snap the cube from the angle 44 to its nearest
            // resting angle.
            _isFirstRan = true;

            InitRepeatNextButtonHintHand();

            LampsManager.OnLamps(false, null);

            Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff();
            Application.AppMediaPlayer.PlayParkAmbience();

            BackPanel.gameObject.layer = LayerMask.NameToLayer("UI");

            // The plugin supplies the language and country used to pick US recordings.
            _nativePlugin = new NativePluginFactory().GetNativePlugin();
        }

        /// <summary>
        /// SetLetter runs while the curtain is still opening; input is enabled only in the curtain
        /// callback, just before the intro plays.
        /// </summary>
        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            _cube3D.RootLayout.SetActive(true);

            Curtan.OpenAnimation(() =>
            {
                TouchReporter.enabled = _allowHookAnswer = true;
                PlayIntro();
            });

            SetLetter();
            ShowHideButtons();
        }

        /// <summary>
        /// Input is disabled first so no gesture starts while timers, storyboards and sounds are
        /// torn down; the cube is returned to its initial position.
        /// </summary>
        public override void OnNavigatedFrom()
        {
            _cube3D.RootLayout.SetActive(false);

            TouchReporter.enabled = false;
            CancelAllAnimations();
            _activPointerIndex = null;
            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();
            _cube3D.SetInitPosition();
            Curtan.Close();

            base.OnNavigatedFrom();
        }

        /// <summary>
        /// Sticker textures are unloaded and answers removed only after the navigation has
        /// completed.
        /// </summary>
        public override void OnNavigatedFromCompleted()
        {
            CubeAnswer.UnloadTexture();
            AnswersManager.RemoveAllAnswers();
            base.OnNavigatedFromCompleted();
        }

        /// <summary>
        /// Example: "b" gives "MakeWords/letters/b"; the single-letter names contain no format
        /// braces.
        /// </summary>
        private string GetLetterVoiceName(string letterName)
        {
            return String.Format(@"MakeWords/letters/" + letterName);
        }

        /// <summary>
        /// Wider screens get a narrower vertical view: aspect 16:9 (1.78) gives about 47.4 degrees,
        /// 4:3 (1.33) gives 60.5.
        /// </summary>
        private void Calculate3DCameraFieldOfView()
        {
            float aspect = (float)Screen.width / Screen.height;
            _cube3D.Camera.fieldOfView = (70 / aspect) + 8;
        }

        private void OnTouchManipulated(object sender, List<Pointer> pointers)
        {
            // The first touch after navigation only starts the snap from the 44-degree starting
            // angle; because the snap sets AnimationRan, the check below returns.
            if (_isFirstRan)
            {
                _isFirstRan = false;
                _cube3D.AnimateToNearestAngle(null);
            }

            if (_cube3D.AnimationRan)
            {
                return;
            }

            // get activ touch
            if (_activPointerIndex == null)
            {
                if (_allowHookAnswer)
                {
                    TryHookAnswerItem(pointers);
                }

                if (ActivAnswer == null)
                {
                    TryGetTouchOnCube(pointers);
                    return;
                }
            }

            // When a sticker was hooked, the same event continues below with the new pointer; the
            // cube path has already returned.
            if (_activPointerIndex == null)
            {
                return;
            }

            // get manipulation
           Pointer activPointer = pointers.FirstOrDefault(p => p.Id == _activPointerIndex && _activPointerIndex != null);
            // If the owning pointer vanished from the list, the gesture is dropped; the sticker is
            // not sent back to its start here.
            if (activPointer == null)
            {
                _activPointerIndex = null;
                ActivAnswer = null;
                return;
            }

            if (ActivAnswer != null)
            {
                if (activPointer.Action == PointerActionEnum.Up)
                {
                    UpAnswerItem();
                }

                if (activPointer.Action == PointerActionEnum.Move)
                {
                    // The finger's offset from where the drag began is divided by the layout
                    // scale, so the sticker follows the finger at any layout size.
                    ActivAnswer.MoveTo((activPointer.Position - _startPositionActivTouch) / GameLayout.transform.localScale.x);
                }
            }
            else
            {
                if (activPointer.Action == PointerActionEnum.Up)
                {
                    // A tap speaks the visible face even if it was the last word spoken, then the
                    // cube snaps.
                    if (TapDetected())
                    {
                        VoiceVisibleItem(false);
                    }

                    ReleaseCube();
                }

                if (activPointer.Action == PointerActionEnum.Move)
                {
                    if (CubeTouchRegion.OverlapPoint(Camera.main.ScreenToWorldPoint(activPointer.Position)))
                    {
                        float dx = _startPositionActivTouch.x - activPointer.Position.x;
                        
                        // The swipe maps to degrees at 700 per screen width. Example: a 5% swipe
                        // gives 35, over 30, so the cube jumps 31 degrees and is released; a 3%
                        // swipe gives 21 and the cube follows the finger. Moving the finger left
                        // raises the angle.
                        float delta = (dx / Screen.width) * 700;
                        if (Math.Abs(delta) > 30)
                        {
                            _cube3D.SetAngle(delta > 0 ? _startManipulationAngle + 31 : _startManipulationAngle - 31);
                            ReleaseCube();
                        }
                        else
                        {
                            _cube3D.SetAngle(_startManipulationAngle + ((dx / Screen.width) * 700));
                        }
                    }
                    else
                    {
                        // Leaving the touch region ends the turn and snaps the cube.
                        ReleaseCube();
                    }
                }
            }
        }

        /// <summary>
        /// Snaps to the nearest angle and frees the pointer; OnCubeAnimationFinished runs when the
        /// snap ends.
        /// </summary>
        private void ReleaseCube()
        {
            _cube3D.AnimateToNearestAngle(OnCubeAnimationFinished);
            _activPointerIndex = null;
        }

        private void TryGetTouchOnCube(List<Pointer> pointers)
        {
            // Takes the first pointer that is down or moving; the start time, position and angle
            // are recorded for TapDetected and the swipe maths.
            Pointer firstPointer = pointers.FirstOrDefault(p => p.Action == PointerActionEnum.Down || p.Action == PointerActionEnum.Move);
            if (firstPointer != null && CubeTouchRegion.OverlapPoint(Camera.main.ScreenToWorldPoint(firstPointer.Position)))
            {
                _startTimeActivTouch = DateTime.Now;
                _activPointerIndex = firstPointer.Id;
                _startPositionActivTouch = firstPointer.Position;
                _startManipulationAngle = _cube3D.GetAngle();
            }
        }

        /// <summary>
        /// Either matches against the visible face or sends the sticker home; when it goes home and
        /// the visible face is empty, the drag hint restarts after 8 seconds. The gesture is always
        /// cleared.
        /// </summary>
        private void UpAnswerItem()
        {
            Debug.Log("IsAnswerNearlyCube():" + IsAnswerNearlyCube());
            if (IsAnswerNearlyCube())
            {
                MatchAnswerAndCubeFase();
            }
            else
            {
                _allowHookAnswer = false;
                ActivAnswer.MoveToStartAnimation(false, () => { _allowHookAnswer = true; });
                if (_cube3D.GetVisibleFace().IsEmpty)
                {
                    PlayRepeatDragStickerHandHint(TimeSpan.FromSeconds(8));
                    StopRepeatCubeHandHint();
                }
            }

            _activPointerIndex = null;
            ActivAnswer = null;
        }

        /// <summary>
        /// Three outcomes: right sticker on an empty face is pasted; a wrong sticker on an empty
        /// face goes home with the drag hint after 10 s; any sticker on a filled face goes home and
        /// the empty-side hint plays.
        /// </summary>
        private void MatchAnswerAndCubeFase()
        {
            CubeFace cubeFace = _cube3D.GetVisibleFace();
            Debug.Log("Cube3D.GetVisibleFace().IsEmpty:" + cubeFace.IsEmpty);
            if (cubeFace.IsEmpty)
            {
                if (ActivAnswer.Letter == CurrentLetter)
                {
                    PasteSticker(cubeFace);
                }
                else
                {
                    _allowHookAnswer = false;
                    ActivAnswer.MoveToStartAnimation(true, () => { _allowHookAnswer = true; });
                    PlayRepeatDragStickerHandHint(TimeSpan.FromSeconds(10));
                    StopRepeatCubeHandHint();
                }
            }
            else
            {
                _allowHookAnswer = false;
                ActivAnswer.MoveToStartAnimation(true, () => { _allowHookAnswer = true; });

                _voiceHintToTurnSoundName = "BuildLetterBlocks/empty_side_hint";
                Application.AppMediaPlayer.PlaySound(_voiceHintToTurnSoundName);
                PlayRepeatDragStickerHandHint(TimeSpan.FromSeconds(10));
                StopRepeatCubeHandHint();
            }
        }

        /// <summary>
        /// Draws the sticker onto the face, hides the dragged copy and marks the face filled and
        /// unlocked before checking whether the whole cube is unlocked.
        /// </summary>
        private void PasteSticker(CubeFace visibleFace)
        {
            Application.AppMediaPlayer.PlaySoundEffect("first_letter_sound/first_letter_sound_item_place_to_cube_CORRECTED", false);
            visibleFace.UpdateForeground(FolderForegrounds, ActivAnswer.Name);
            ActivAnswer.Hide();
            MarkFaceAsUnlocked(visibleFace);
            PlayVoiceHintToTurn();

            // Hooking stays off here; on completion ShowLampsAndGetDuration turns it back on,
            // otherwise the callback inside NextQuestion does.
            _allowHookAnswer = false;

            if (_cube3D.IsUnlocked())
            {
                // The completed cube disables touch, records the unlock and progress, and may
                // grant a decoration before lamps are shown.
                _cubeCompleted = true;
                LockRepeatButton();
                MarkCurrentLetterAsUnlocked();
                IncreasePassedLevelCount();

                if (NeedShowAchivement())
                {
                    MakeNavigationButtonsGray();
                    RewardsDataManager.Instance.TryWinDecoration(GetType());
                }

                TouchReporter.enabled = false;

                ShowLampsAndGetDuration();

                StopRepeatCubeHandHint();
                StopRepeatDragStickerHandHint();
            }
            else
            {
                // Next sticker set after 1.5 seconds, with a silent turn hint after four seconds.
                NextQuestionAfterDelay(TimeSpan.FromMilliseconds(1500));
                PlayRepeatCubeHandHint(TimeSpan.FromSeconds(4), false);
            }
        }

        /// <summary>
        /// QuestionIndex 2 gives the turn instruction and 3 the next-side hint, each deferred by
        /// 1500 ms; other values below 4 leave the name null, which clears the stored hint. From 4
        /// upward the stored name is kept.
        /// </summary>
        private void PlayVoiceHintToTurn()
        {
            if (QuestionIndex < 4)
            {
                string voiceName = null;
                if (QuestionIndex == 2)
                {
                    voiceName = @"shared/Cube1+Cube2/turn_the_letter_cube";
                }
                if (QuestionIndex == 3)
                {
                    voiceName = @"BuildLetterBlocks/next_side_hint";
                }

                if (!String.IsNullOrEmpty(voiceName))
                {
                    Application.AppMediaPlayer.DeferredSoundPlay(voiceName, 1500, false);
                }

                _voiceHintToTurnSoundName = voiceName;
            }
        }

        /// <summary>
        /// Stops only the last stored hint name, so a null name means nothing to stop.
        /// </summary>
        private void StopVoiceHintToTurn()
        {
            if (String.IsNullOrEmpty(_voiceHintToTurnSoundName))
            {
                return;
            }

            Application.AppMediaPlayer.StopSound(_voiceHintToTurnSoundName);
        }

        /// <summary>
        /// Stores max(stored value, min(26, index + 1)), so progress never goes down. Example:
        /// index 4 with stored 3 gives 5; replaying index 1 with stored 5 keeps 5; finishing z
        /// (index 25) stores 26.
        /// </summary>
        private void MarkCurrentLetterAsUnlocked()
        {
            int lastIndex = Math.Min(AllLetters.Count, CurrentLetterIndex + 1);
            lastIndex = Math.Max(TasksManager.GetIndexLastUnlockedLetter(), lastIndex);
            Application.AppOptions.BuildBlocks_LastUnlockedLetter = lastIndex;
        }

        /// <summary>
        /// A tap needs all three: under 0.4 seconds, a start position within _clickNearlyCubeDelta
        /// of the screen centre, and a turn under 40 degrees measured with Mathf.DeltaAngle so
        /// wrap-around is handled.
        /// </summary>
        private bool TapDetected()
        {
            TimeSpan timeDelta = DateTime.Now - _startTimeActivTouch;
            float dx = _startPositionActivTouch.x - (Screen.width * 0.5f);
            double dy = _startPositionActivTouch.y - (Screen.height * 0.5);
            double positionDelta = Math.Sqrt(dx * dx + dy * dy);
            double angleDelta = Mathf.DeltaAngle(_startManipulationAngle, _cube3D.GetAngle());
            return timeDelta.TotalSeconds < ClickTimeDeltaSec &&
                positionDelta < _clickNearlyCubeDelta && Math.Abs(angleDelta) < ClickDeltaAngle;
        }

        private void MarkFaceAsUnlocked(CubeFace visibleFace)
        {
            visibleFace.IsEmpty = false;
            visibleFace.IsUnlocked = true;
        }

        /// <summary>
        /// Waits until the grabbed sticker's voice line ends, plus 0.5 seconds. Example: voice ends
        /// 1.2 s from now, so the interval is 1.7 s; if it already ended, 0.5 s. The interval is
        /// also returned.
        /// </summary>
        private TimeSpan ShowLampsAndGetDuration()
        {
            bool needShowLampsImmediately = Time.time >= _voiceAnswerEndTime;
            DispatcherTimer delayTimeForLamps = gameObject.AddComponent<DispatcherTimer>();
            delayTimeForLamps.Interval = needShowLampsImmediately
                                             ? TimeSpan.FromSeconds(0.5)
                                             : TimeSpan.FromSeconds(_voiceAnswerEndTime - Time.time) +
                                               TimeSpan.FromSeconds(0.5);
            delayTimeForLamps.DestroyOnDisable = true;
            delayTimeForLamps.Tick += (sender, args) =>
{
    // _cubeCompleted is true only when this cube was just completed. In that case the Next hint hand
    // starts and the old stickers leave once the progress bar finishes.
    if (_cubeCompleted)
    {
        StartNextButtonHintHand();
    }
    // After the lamps comes the progress bar; then the game either finishes or buttons, touch and
    // hooking are restored.
    LampsManager.OnLamps(true, () => AnimateUpdateProgressBar(() =>
        {
            if (_cubeCompleted)
            {
                AnswersManager.AnswersGoAwayAfterDelay();
            }

            if (NeedShowAchivement())
            {
                OnGameFinish();
            }
            else
            {
                ShowHideButtons();
                TouchReporter.enabled = true;
                _allowHookAnswer = true;
            }
        }, TimeSpan.Zero));
};
            delayTimeForLamps.Begin();

            return delayTimeForLamps.Interval;
        }

        /// <summary>
        /// Moves to the next question and blocks hooking until the new answers are shown.
        /// </summary>
        private void NextQuestion()
        {
            QuestionIndex++;
            _allowHookAnswer = false;
            AnswersManager.ShowAnswers(CurrentLetter, QuestionIndex, NameFormat, FolderForegrounds, AllLetters, () =>
                {
                    _allowHookAnswer = true;
                });
        }

        /// <summary>
        /// Only one pending timer is kept: an earlier one is destroyed so only the latest delay
        /// fires, and DestroyOnDisable removes it with the page.
        /// </summary>
        private void NextQuestionAfterDelay(TimeSpan delay)
        {
            if (_answersDelayTimer != null)
            {
                GameObject.Destroy(_answersDelayTimer);
            }

            _answersDelayTimer = gameObject.AddComponent<DispatcherTimer>();
            _answersDelayTimer.DestroyOnDisable = true;
            _answersDelayTimer.Interval = delay;
            _answersDelayTimer.Tick += (o, args) =>
{
    NextQuestion();
};
            _answersDelayTimer.Begin();
        }

        /// <summary>
        /// ActivAnswer is cleared first so a miss leaves it null, letting OnTouchManipulated fall
        /// through to the cube. The first pointer and answer that match win; the other answers are
        /// lowered and this one gets Depth 10.
        /// </summary>
        private void TryHookAnswerItem(IEnumerable<Pointer> pointers)
        {
            ActivAnswer = null;
            if (AnswersManager.CurrentAnswers == null)
            {
                return;
            }

            foreach (Pointer pointer in pointers)
            {
                foreach (CubeAnswer answer in AnswersManager.CurrentAnswers.Answers)
                {
                    if (answer.ContainPoint(pointer.Position))
                    {
                        ActivAnswer = answer;

                        AnswersManager.CurrentAnswers.DownDepthAnswers();
                        ActivAnswer.Depth = 10;
                        ActivAnswer.Hook();
                        _activPointerIndex = pointer.Id;
                        _startTimeActivTouch = DateTime.Now;
                        _startPositionActivTouch = pointer.Position;
                        
                        // Grabbing interrupts the intro, plays the grab effect, then speaks the
                        // letter and the sticker's word.
                        StopIntro();
                        Application.AppMediaPlayer.PlaySoundEffect("first_letter_sound/first_letter_sound_item_grab");

                        string letterVoiceName = GetLetterVoiceName(ActivAnswer.Letter);
                        string voiceOverNameForActiveAnswer = GetVoiceOverNameForActiveAnswer();
                        Application.AppMediaPlayer.PlaySoundsLine(TimeSpan.FromMilliseconds(235), TimeSpan.FromMilliseconds(110),
                                 letterVoiceName, voiceOverNameForActiveAnswer);
                        // The estimated end of the voice line adds both sound lengths to 235 ms
                        // and 220 ms and is stored for ShowLampsAndGetDuration.
                        TimeSpan duration = Assets.FenvilorLib.Unity3D.Application.EntryPointBase.MediaPlayer.GetSoundDuration(letterVoiceName) + Assets.FenvilorLib.Unity3D.Application.EntryPointBase.MediaPlayer.GetSoundDuration(voiceOverNameForActiveAnswer) + TimeSpan.FromMilliseconds(235) + TimeSpan.FromMilliseconds(220);
                        _voiceAnswerEndTime = Time.time + duration.TotalSeconds;

                        StopRepeatDragStickerHandHint();

                        return;
                    }
                }
            }
        }

        private string GetVoiceOverNameForActiveAnswer()
        {
            // Only "z_1" and "z_4" have separate US recordings: on an en-US device "z_4" becomes
            // "z_4_US"; elsewhere it stays "z_4".
            bool isUsRecordedName = ActivAnswer.Name == "z_1" || ActivAnswer.Name == "z_4";
            bool isEnUsLocale = _nativePlugin.Language() == "en" && _nativePlugin.Country() == "US";
            bool hasUsVersion = isUsRecordedName && isEnUsLocale;
            return ActivAnswer.Name + (hasUsVersion ? "_US" : String.Empty);
        }

        private void OnCubeAnimationFinished()
        {
            CubeFace cubeFace = _cube3D.GetVisibleFace();
            // Turning to a filled face speaks its word, unless it was the last one spoken.
            if (cubeFace.IsUnlocked && !cubeFace.IsEmpty)
            {
                VoiceVisibleItem(true);
            }
            else
            {
                StopVoiceHintToTurn();
            }

            // An empty face restarts the drag hint after 8 s; a filled face restarts the turn hint
            // after 5 s. In both cases the other hint is stopped.
            if (cubeFace.IsEmpty)
            {
                PlayRepeatDragStickerHandHint(TimeSpan.FromSeconds(8));
                StopRepeatCubeHandHint();
            }
            else
            {
                PlayRepeatCubeHandHint(TimeSpan.FromSeconds(5));
                StopRepeatDragStickerHandHint();
            }
        }

        /// <summary>
        /// The first intro of a page visit adds the opening line and starts the drag hint after 7
        /// s; later calls, including RepeatTask, use 12 s. The returned line is kept so StopIntro
        /// can cut it off.
        /// </summary>
        private void PlayIntro()
        {
            string[] soundNames;
            if (_isFirstIntro)
            {
                _isFirstIntro = false;

                soundNames = new[]
                    {
                        @"BuildLetterBlocks/beginning_sound_intro",
                        @"BuildLetterBlocks/drag_the_sticker",
                        GetLetterVoiceName(AllLetters[CurrentLetterIndex])
                    };

                PlayRepeatDragStickerHandHint(TimeSpan.FromSeconds(7), false);
            }
            else
            {
                soundNames = new[]
                    {
                        @"BuildLetterBlocks/drag_the_sticker",
                        GetLetterVoiceName(AllLetters[CurrentLetterIndex])
                    };

                PlayRepeatDragStickerHandHint(TimeSpan.FromSeconds(12), false);
            }

            StopRepeatCubeHandHint();
            _introSoundLine = Application.AppMediaPlayer.PlaySoundsLine(soundNames);

            LockAndUnlockRepeatButton(soundNames);
        }

        private void StopIntro()
        {
            Application.AppMediaPlayer.StopSoundsLine(_introSoundLine);
        }

        /// <summary>
        /// Destroys every DispatcherTimer and Storyboard on this object and its children, including
        /// pending question and lamp timers.
        /// </summary>
        private void CancelAllAnimations()
        {
            DispatcherTimer[] delayAnimations = gameObject.GetComponentsInChildren<DispatcherTimer>();
            Storyboard[] storyboard = gameObject.GetComponentsInChildren<Storyboard>();

            foreach (DispatcherTimer animation in delayAnimations)
            {
                GameObject.Destroy(animation);
            }

            foreach (Storyboard sb in storyboard)
            {
                GameObject.Destroy(sb);
            }
        }

        /// <summary>
        /// The near face starts with the letter and is the only unlocked face; the other three are
        /// cleared and locked until stickers are pasted.
        /// </summary>
        private void SetCubeFaces(string letter)
        {
            _cube3D.NearFace.SetForeground(letter, NameFormat, FolderForegrounds);
            _cube3D.LeftFace.ClearForeground(NameFormat, FolderForegrounds);
            _cube3D.FarFace.ClearForeground(NameFormat, FolderForegrounds);
            _cube3D.RightFace.ClearForeground(NameFormat, FolderForegrounds);
            
            _cube3D.NearFace.IsUnlocked = true;
            _cube3D.LeftFace.IsUnlocked = false;
            _cube3D.FarFace.IsUnlocked = false;
            _cube3D.RightFace.IsUnlocked = false;
        }

        /// <summary>
        /// Speaks the visible face's name if it is unlocked and named; with checkLastSound set, the
        /// word just spoken is not repeated. The US variant rule matches
        /// GetVoiceOverNameForActiveAnswer.
        /// </summary>
        private void VoiceVisibleItem(bool checkLastSound)
        {
            CubeFace visibleFace = _cube3D.GetVisibleFace();
            string soundName = visibleFace.Name;
            if (visibleFace.IsUnlocked && !String.IsNullOrEmpty(soundName))
            {
                if (_lastSoundedItem != soundName || !checkLastSound)
                {
                    _lastSoundedItem = soundName;
                    bool isUsRecordedName = soundName == "z_1" || soundName == "z_4";
                    bool isEnUsLocale = _nativePlugin.Language() == "en" && _nativePlugin.Country() == "US";
                    bool hasUsVersion = isUsRecordedName && isEnUsLocale;
                    if (hasUsVersion)
                    {
                        soundName += "_US";
                    }
                    Application.AppMediaPlayer.PlaySound(soundName, true);
                }
            }
        }

        private void ShowNextButtonHintHand()
        {
            NextButtonHandHint.TargetPosition = NextButton.transform.position;
            NextButtonHandHint.Play();
        }

        /// <summary>
        /// Built once per visit with 9-second intervals and a count of 3; it starts only when a
        /// cube is completed, and InitTask stops it.
        /// </summary>
        private void InitRepeatNextButtonHintHand()
        {
            _nextButtonHintHand = new RepeatHint(gameObject, TimeSpan.FromSeconds(9), TimeSpan.FromSeconds(9), 3, () =>
            {
                
                ShowNextButtonHintHand();
                return TimeSpan.FromSeconds(3);
            });
        }

        private void StartNextButtonHintHand()
        {
            _nextButtonHintHand.Start();
        }

        private void StopNextButtonHintHand()
        {
            _nextButtonHintHand.Stop();
            NextButtonHandHint.Stop();
        }

        /// <summary>
        /// The repeat button replays the shorter intro and restarts the drag hint after 12 seconds.
        /// </summary>
        protected override void RepeatTask()
        {
            PlayIntro();
        }
    }
}
