/*
 * Runs a word-building puzzle in which each letter of the current word is a draggable piece, and
 * the player drops each piece onto its place. Navigation prepares the pieces from the tasks
 * manager's current word and animates them in. Pointer events then drive a single drag at a time
 * through OnPointerManipulation. When the last piece snaps, a chained sequence plays: progress
 * bar, curtain, the word sound, each letter, then the word again. NextStep then finishes the game,
 * moves to the next task, or offers the navigation buttons. _isFinalAnimationProcessing gates
 * tapping the answer image while that sequence or a fresh puzzle is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Debuging;
using Assets.FenvilorLib.Unity3D.Input;
using Assets.FenvilorLib.Unity3D.Layout;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.NGUI.ResourcesHelpers;
using Assets.FenvilorLib.Unity3D.ResourcesHelpers;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using Assets.FenvilorLib.Unity3D.Utils;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages.MakeWords;
using UnityEngine;
using Application = Assets.FenvilorLib.Unity3D.Application.EntryPointBase;

namespace phonics.Scripts.Pages
{
    public class MakeWordsPage : RewardablePageBase
    {
        //*****************~~~~Prefab settings~~~~*****************
        public PointerManipulationReporter PointerManipulationReporter;
        public UITexture Answer;
        public TapHandHint NextButtonHandHint;
        public Curtan Curtan;
        
        // make words details
        public string CurrentWord;
        public GameObject PiecePrefab;
        public GameObject PiecesLayout;
        public GameObject PlacesLayout;
        public Scaler GameLayout;
        public Hands Hands;
        //******************End of Prefab settings*****************
        
        public List<Piece> Pieces = new List<Piece>();
        
        // layout fields
        public MakeWordsTasksManager TasksManager;
        /// <summary>
        /// The piece currently dragged; null when no drag is in progress, which is what switches
        /// OnPointerManipulation between picking a piece and moving one.
        /// </summary>
        private Piece _activePiece;
        /// <summary>
        /// Keeps the most recently grabbed piece after release, so ShowFinishWordIfNeed can start
        /// the final sequence only from the snap that completed the word.
        /// </summary>
        private Piece _lastActivePiece;
        /// <summary>
        /// Ten colors; PreparePuzzles shuffles a copy and gives piece i the color at index i.
        /// </summary>
        private readonly List<Color> _piecesColors;
        /// <summary>
        /// Six start offsets, shuffled per puzzle in the same way as the colors, so at most six
        /// pieces can be placed.
        /// </summary>
        private readonly List<Vector3> _startPossitions;
        public float PlacesYPosition = -278;
        [NonSerialized]
        public List<int> ThreePiecesTypes;
        [NonSerialized]
        public List<int> ForePiecesTypes;
        [NonSerialized]
        public List<float> ThreePlacesXPosition;
        [NonSerialized]
        public List<float> ForePlacesXPosition;

        /// <summary>
        /// Offset from the grab point to the piece origin, kept so the piece does not jump onto the
        /// pointer.
        /// </summary>
        private Vector2 _dragAndDropDelta;
        /// <summary>
        /// Only the pointer that grabbed the piece may move or release it.
        /// </summary>
        private int _activePointerId;
        /// <summary>
        /// The X scale of GameLayout after Scale(), used to turn screen pixels into layout units.
        /// </summary>
        private float _scaleCoeff;
        private RepeatHint _nextButtonHintHand;
        // do NOT use original texture to make it possible to native-load the original texture
        private Texture2D _texture;
        private bool _isFinalAnimationProcessing;

        public MakeWordsPage()
        {
            _piecesColors = new List<Color>
                {
                    new Color32(23,159,0,255),
                    new Color32(0,99,199,255),
                    new Color32(255,191,0,255),
                    new Color32(0,99,0,255),
                    new Color32(23,0,167,255),
                    new Color32(206,0,0,255),
                    new Color32(199,39,164,255),
                    new Color32(0,150,234,255),
                    new Color32(104,52,185,255),
                    new Color32(255,111,0,255),
                };
            _startPossitions = new List<Vector3>
                {
                    new Vector3(-.84f, 0, 0),
                    new Vector3(0, 0, 0),
                    new Vector3(0.84f, 0, 0),
                    new Vector3(-.84f, 0.6f, 0),
                    new Vector3(0f, 0.6f, 0),
                    new Vector3(.84f, 0.6f, 0),
                };
            ThreePiecesTypes = new List<int> {7, 6, 4};
            ForePiecesTypes = new List<int> {1, 2, 3, 5};
            ThreePlacesXPosition = new List<float> {-360, 0, 356};
            ForePlacesXPosition = new List<float> {-501, -144, 173, 491};
        }

        protected override void InitPage()
        {
            base.InitPage();
            TasksManager.Init();
            InitRepeatNextButtonHintHand();

            // The lambdas ignore sender and args; both buttons advance the tasks manager and
            // rebuild the puzzle.
            NextButton.AddComponent<UIButtonSimple>().Click += (sender, args) => ShowNextTask();

            PrevButton.AddComponent<UIButtonSimple>().Click += (sender, args) => ShowPrevTask();

            PointerManipulationReporter.Manipulated += OnPointerManipulation;
            GameLayout.Scale();
            // Read only after GameLayout.Scale() so the coefficient reflects the applied scale.
            _scaleCoeff = GameLayout.transform.localScale.x;

            Answer.gameObject.AddComponent<UIButtonSimple>().Click += (sender, args) => SoundWord();
        }

        public override bool CanShowProgressBar
        {
            get
            {
                return true;
            }
        }

        void SoundWord()
        {
            // Replaying the word is allowed only once every piece is snapped, the curtain is open
            // and no final or preparation sequence holds the flag.
            if (IsTaskSolved() && !Curtan.IsClosed() && !_isFinalAnimationProcessing)
            {
                Application.AppMediaPlayer.SoundItem("words/" + CurrentWord);
            }
        }
        
        public override void SetServiceButtons()
        {
            GetTasksManager().SetNavigationButtons(
                new[] {NextButton.gameObject, PrevButton.gameObject, HomeButton.gameObject},
                gameObject.scene,
                Position.LeftTop);
        }

        void OnPointerManipulation(object sender, List<Pointer> pointers)
        {
            if (pointers.Count == 0)
                return;

            if (_activePiece == null)
            {
                // Up pointers are skipped here, so a piece can only be grabbed by a press or a
                // move.
                var availablePointers = pointers.Where(p => p.Action == PointerActionEnum.Down 
                        || p.Action == PointerActionEnum.Move);
                foreach (var pointer in availablePointers)
                {
                    var position = GetScaledCentredPosition(pointer);
                    // Among unsnapped pieces that have finished their entry animation, the one
                    // with the highest BaseDepth that is near the pointer wins, so the piece drawn
                    // on top is grabbed.
                    var nearestPiece = Pieces
                        .Where(p => !p.IsSnapped && p.IsArrived)
                        .OrderByDescending(p => p.BaseDepth)
                        .FirstOrDefault(p => p.IsNearly(position));
                    
                    if (nearestPiece == null)
                        continue;

                    HideNextPrevButtons();
                    
                    _activePiece = _lastActivePiece = nearestPiece;
                    _activePointerId = pointer.Id;
                    // Example: piece at (100, 50), grab at (90, 40) gives a delta of (10, 10);
                    // moving the pointer to (200, 40) then places the piece at (210, 50).
                    _dragAndDropDelta = (Vector2)_activePiece.transform.localPosition - position;
                    UpPiece(_activePiece);
                }
            }
            else
            {
                // Pointers other than the grabbing one are ignored for the rest of the drag.
                var activePointer = pointers.FirstOrDefault(p => p.Id == _activePointerId);

                if (activePointer == null)
                    throw new ArgumentNullException("activePointer", "Active pointer is null.");
                
                // Releasing leaves the piece where it is; it stays unsnapped and can be grabbed
                // again.
                if (activePointer.Action == PointerActionEnum.Up)
                {
                    _activePiece = null;
                    return;
                }
                
                _activePiece.MoveTo(GetScaledCentredPosition(activePointer) + _dragAndDropDelta, _scaleCoeff);
                
                // Snapping happens during the move as soon as the piece comes near its target,
                // without waiting for release.
                if (_activePiece.IsNearly(_activePiece.TargetPosition))
                {
                    // The callback runs when the snap finishes; the drag ends at once so further
                    // moves do not touch the snapped piece.
                    _activePiece.SnapOnTargetPosition(ShowFinishWordIfNeed);
                    _activePiece = null;
                    // Progress is counted and saved the moment the last piece snaps, before the
                    // final animation starts.
                    if (IsTaskSolved())
                    {
                        PiecesLayout.transform.parent = GameLayout.transform;
                        IncreasePassedLevelCount();
                        if (NeedShowAchivement())
                        {
                            MakeNavigationButtonsGray();
                            RewardsDataManager.Instance.TryWinDecoration(GetType());
                        }
                        TasksManager.SaveProgress();
                    }
                }
            }
        }

        void ShowFinishWordIfNeed(Piece senderPiece)
        {
            // Every snap calls back here, but only the snap of the last grabbed piece on a solved
            // puzzle runs the sequence, so it runs once per puzzle.
            if (IsTaskSolved() && senderPiece == _lastActivePiece)
            {
                UpdateAnswerImage();
                // Touch voicing is turned off while the sequence plays letters and is turned back
                // on at its end.
                Pieces.ForEach(a => a.DisableVoiceOnTouch());
                _isFinalAnimationProcessing = true;
                // Each step begins only in the callback of the previous one: progress bar, then
                // curtain and hands, the word after 3100 ms, the letters in turn, the word again
                // after 250 ms, then NextStep.
                AnimateUpdateProgressBar(() =>
                {
                    Curtan.OpenAnimation(null);
                    Hands.UpHandsAnimation();
                    Application.AppMediaPlayer.DeferredSoundPlay("words/" + CurrentWord, 3100, true, () =>
                    {
                        PlayLettersSequentually(() =>
                        {
                            Application.AppMediaPlayer.DeferredSoundPlay("words/" + CurrentWord, 250, false, () =>
                            {
                                Pieces.ForEach(a => a.EnableVoiceOnTouch());
                                _isFinalAnimationProcessing = false;
                                NextStep();
                            });
                        });
                    });
                }, TimeSpan.FromSeconds(.5));
            }
        }

        private void NextStep()
        {
            // The achievement check comes first, so a reward ends the game even when auto-jump is
            // on.
            if (NeedShowAchivement())
            {
                OnGameFinish();
            }
            else if (TasksManager.AutoJumpToNextTask)
            {
                StartCoroutine(ShowNextTaskWithDelay());
            }
            else
            {
                // Without auto-jump the player must press Next; the repeating hand hint points at
                // that button.
                ShowNextPrevButtons();
                StartNextButtonHintHand();
            }
        }
        
        private void PlayLettersSequentually(Action callback)
        {
            const float breakBeforeFirstLetter = 0.5f;
            const float breakBetweenLetters = 0.4f;
            
            float durationWithBreak = breakBeforeFirstLetter;
            // Piece i voices CurrentWord[i], so the word must have at least as many letters as
            // there are pieces.
            for (int i = 0; i < Pieces.Count; i++)
            {
                var soundPath = "MakeWords/letters/" + CurrentWord[i];
                // Delays add up: the first letter starts at 500 ms; if its sound lasts 0.6 s, the
                // second starts at 0.5 + 0.6 + 0.4 = 1.5 s, that is 1500 ms.
                int delay = (int) (durationWithBreak * 1000);
                    Pieces[i].AnimateEnlarge(delay);
                Application.AppMediaPlayer.DeferredSoundPlay(soundPath, delay);
                durationWithBreak += (float)Application.AppMediaPlayer.GetSoundDuration(soundPath).TotalSeconds + 
                    breakBetweenLetters;
            };
            // One timer fires the callback after the total time of all letters and breaks, rather
            // than chaining on each sound.
            var dispatcherTimer = gameObject.AddComponent<DispatcherTimer>();
            dispatcherTimer.DestroyOnDisable = true;
            dispatcherTimer.Interval = TimeSpan.FromSeconds(durationWithBreak);
            dispatcherTimer.Tick += (sender, args) => callback();
            dispatcherTimer.Begin();
        }

        bool IsTaskSolved()
        {
            // Solved means no unsnapped piece is left; an empty Pieces list also counts as solved.
            return Pieces.Count(p => !p.IsSnapped) == 0;
        }
        IEnumerator ShowNextTaskWithDelay()
        {
            yield return new WaitForSeconds(1.5f);
            ShowNextTask();
        }

        void UpPiece(Piece piece)
        {
            // Snapped pieces keep their depths; only unsnapped ones are restacked.
            var active = Pieces.Where(p => !p.IsSnapped).ToList();

            int maxdepth = 0;
            for (int i = 0; i < active.Count; i++)
            {
                if (active[i].BaseDepth > maxdepth)
                    maxdepth = active[i].BaseDepth;
            }
            // The grabbed piece is set five above the highest unsnapped depth before the
            // renumbering below.
            piece.SetDepth(maxdepth + 5);

            var activeList = active.OrderBy(p => p.BaseDepth).ToList();
            
            // Unsnapped pieces, ordered by BaseDepth, are renumbered 20, 25, 30, and so on, the
            // same spacing PreparePuzzles uses.
            for (int i = 0; i < activeList.Count; i++)
                activeList[i].SetDepth(20 + 5 * i);
        }

        public Vector2 GetScaledCentredPosition(Pointer pointer)
        {
            // Moves the origin to the screen centre and divides by the layout scale: on a 1024x768
            // screen, a pointer at (612, 384) with scale 2 maps to (50, 0).
            return ((Vector2)pointer.Position - Stretch.ScreenSize * .5f) / _scaleCoeff;
        }

        #region IPage implementation
        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);

            // Navigation always starts with the curtain closed and the hands down, so
            // PreparePuzzles loads the answer image at once.
            Curtan.Close();
            Hands.DownAndStopAnimation();

            PreparePuzzles();
            ShowNextPrevButtons();
            Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            Application.AppMediaPlayer.DeferredSoundPlay("MakeWords/puzzle_intro", 1000);

            // The pieces animate in only once navigation has completed, not in OnNavigatedTo.
            PuzzlesAppear();
        }

        public override void OnNavigatedFrom()
        {
            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();
            // The answer texture is loaded through the resources loader and released here when
            // leaving the page.
            Application.ResourcesLoader.Unload(_texture);

            base.OnNavigatedFrom();
        }
        #endregion

        void UpdateAnswerImage()
        {
            if (String.IsNullOrEmpty(CurrentWord))
                return;

            // The previous answer texture is released before the next one is loaded, so only one
            // is held at a time.
            Application.ResourcesLoader.Unload(_texture);
            _texture = Application.ResourcesLoader.Load<Texture2D>("Images/MakeWords/Answers/" + CurrentWord);
            float coeff = GraphicCoefficient.GetCoefficient();
            Answer.mainTexture = _texture;
            // Pixel size is divided by the graphic coefficient: an 800×600 texture with
            // coefficient 2 shows at 400×300.
            Answer.width = (int) (_texture.width / coeff);
            Answer.height = (int) (_texture.height / coeff);
        }

        void PreparePuzzles()
        {
            CurrentWord = TasksManager.GetCurrentWord();
            
            // With the curtain open, the old answer image stays visible while the curtain closes;
            // the new one is loaded when the word is solved.
            if (Curtan.IsClosed())
                UpdateAnswerImage();

            // Set here so replaying the word stays off until the final sequence clears the flag.
            _isFinalAnimationProcessing = true;

            StopNextButtonHintHand();
            PiecesLayout.RemoveAllChild();
            PlacesLayout.RemoveAllChild();
            Pieces.Clear();
            // Word length picks both lists; the number of pieces comes from the types list, not
            // from the word length.
            var piecesTypes = CurrentWord.Length == 3 ? ThreePiecesTypes : ForePiecesTypes;
            var placesXPositions = CurrentWord.Length == 3 ? ThreePlacesXPosition : ForePlacesXPosition;
            var colors = new List<Color>(_piecesColors);
            colors.Shuffle();
            var positions = new List<Vector3>(_startPossitions);
            positions.Shuffle();
            for (int i = 0; i < piecesTypes.Count; i++)
            {
                int type = piecesTypes[i];
                var go = Instantiate(PiecePrefab);
                go.transform.parent = PiecesLayout.transform;
                go.transform.localScale = Vector2.one;
                go.transform.localPosition = Vector2.zero;
                var piece = go.GetComponent<Piece>();
                Pieces.Add(piece);
                // Piece i gets the letter CurrentWord[i], shuffled color and start offset i, and a
                // starting depth of 20 + 5i, one step of five above the previous piece.
                piece.Init(type, colors[i], CurrentWord[i], 20 + 5 * i, positions[i]);
                piece.AddPlace(PlacesLayout, new Vector2(placesXPositions[i], PlacesYPosition));
            }
            Application.AppMediaPlayer.StopAllSounds();
        }

        void ShowNextTask()
        {
            TasksManager.NextTask();
            PreparePuzzles();
            AnimateInterior();
        }

        void ShowPrevTask()
        {
            TasksManager.PrevTask();
            PreparePuzzles();
            AnimateInterior();
        }

        void AnimateInterior()
        {
            // With the curtain already closed the pieces come in at once; otherwise they come in
            // after the close animation.
            if (Curtan.IsClosed())
                PuzzlesAppear();
            else
                Curtan.CloseAnimation(PuzzlesAppear);
            
            Hands.DownHandsAnimation();
        }

        void PuzzlesAppear()
        {
            for (int i = 0; i < Pieces.Count; i++)
            {
                // Pieces start half a second apart: the third piece starts after one second.
                Pieces[i].AnimateToPlace(TimeSpan.FromSeconds(i * .5f));
            }
        }

        void ShowNextPrevButtons()
        {
            NGUITools.SetActive(HomeButton.gameObject, true);
            NGUITools.SetActive(PrevButton, true);
            NGUITools.SetActive(NextButton, true);
        }

        void HideNextPrevButtons()
        {
            NGUITools.SetActive(HomeButton.gameObject, false);
            NGUITools.SetActive(PrevButton, false);
            NGUITools.SetActive(NextButton, false);
        }

        void ShowNextButtonHintHand()
        {
            NextButtonHandHint.TargetPosition = NextButton.transform.position;
            NextButtonHandHint.Play();
        }

        void InitRepeatNextButtonHintHand()
        {
            // The callback shows the hand on the Next button and returns three seconds to the
            // RepeatHint.
            _nextButtonHintHand = new RepeatHint(gameObject, TimeSpan.FromSeconds(7), TimeSpan.FromSeconds(8), 3, () =>
            {
                ShowNextButtonHintHand();
                return TimeSpan.FromSeconds(3);
            });
        }

        void StartNextButtonHintHand()
        {
            _nextButtonHintHand.Start();
        }

        void StopNextButtonHintHand()
        {
            // Both the repeat schedule and any hand already playing are stopped.
            _nextButtonHintHand.Stop();
            NextButtonHandHint.Stop();
        }

        public override void SetTasksManager(Assets.FenvilorLib.Unity3D.Modulario.TasksManagerBase tasksManager)
        {
            // The cast throws if a manager of another type is passed in.
            TasksManager = (MakeWordsTasksManager) tasksManager;
        }

        public override RewardablePageTasksManager GetTasksManager()
        {
            return TasksManager;
        }
    }
}
