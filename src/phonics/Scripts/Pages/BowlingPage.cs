/*
 * Runs a bowling-style matching round: a stack of cards sets the tasks, and the player sends a
 * ball by swipe or tap to one of several target positions, each linked to an answer behind a
 * shutter. Pointer batches from ManipulationReporter go through OnPointerManipulate. It first
 * tries the tap-to-voice checks for answers and the card, then a tap or swipe that animates the
 * ball, and the ball's arrival calls CheckAnswer. A correct answer counts a passed level, plays
 * success sounds and updates progress, then closes the shutters and sends the card away before the
 * next set is prepared. A wrong answer returns the ball. _shutterAnimating and
 * CurrentBall.IsAnimated block input while those animations run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Input;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages.Bowling;

namespace phonics.Scripts.Pages
{
    public class BowlingPage : RewardablePageBase
    {
        #region Fields

        public BoxCollider CardsBoxCollider;
        public Ball CurrentBall;
        public Vector2 BallStartPosition;
        public PointerManipulationReporter ManipulationReporter;

        /// <summary>
        /// Id of the pointer whose gesture is being tracked; null means no gesture is in progress,
        /// and later Move/Up events are ignored until a new Down arrives.
        /// </summary>
        public int? ActivePointerId;
        /// <summary>
        /// Screen position where the current gesture (re)started; tap distance, swipe geometry and
        /// the voice checks all measure from it.
        /// </summary>
        public Vector3 StartManipulationPosition;
        /// <summary>
        /// Last seen position of the tracked pointer, kept so UpdateStartPointIfNeed can detect a
        /// bend in the path.
        /// </summary>
        private Vector3? _prevManipulationPosition;
        /// <summary>
        /// Time the gesture (re)started; Swipe divides the swipe length by the time elapsed since
        /// then to get a speed.
        /// </summary>
        public float StartTimeManipulation;
        public Card CurrentCard;

        public List<Ball> BallsFromBox = new List<Ball>();
        public List<BallTargetPosition> TargetPositions = new List<BallTargetPosition>();
        private List<Card> _currentCards = new List<Card>();
        public List<Card> AllCards = new List<Card>();

        public List<Answer> Answers = new List<Answer>();
        /// <summary>
        /// Largest screen distance between down and up points that still counts as a tap.
        /// </summary>
        public float TapEpsilon = 50;

        /// <summary>
        /// Must hold at least BallsFromBox.Count + 1 colours, because InitPage gives the current
        /// ball the entry just after the ones used by the box balls.
        /// </summary>
        public List<Color> BallsColors = new List<Color>();

        public UISprite GameDisplay;
        public BowlingTasksManager TasksManager;
        #region Animation helper fields
        /// <summary>
        /// True while shutters open or close; OnPointerManipulate drops all input while it is set.
        /// </summary>
        private bool _shutterAnimating;
        /// <summary>
        /// Becomes true once the first intro has played through, so later intros leave input
        /// enabled instead of locking it again.
        /// </summary>
        private bool _introListened;
        #endregion
        #endregion

        public override void SetTasksManager(Assets.FenvilorLib.Unity3D.Modulario.TasksManagerBase tasksManager)
        {
            TasksManager = (BowlingTasksManager)tasksManager;
        }

        public override RewardablePageTasksManager GetTasksManager()
        {
            return TasksManager;
        }

        protected override void InitPage()
        {
            base.InitPage();
            // Subscribed here rather than on each navigation, so the handler is attached once per
            // page instance.
            ManipulationReporter.Manipulated += OnPointerManipulate;
            var randomColors = new List<Color>(BallsColors);
            randomColors.Shuffle();
            for (var i = 0; i < BallsFromBox.Count; i++)
            {
                BallsFromBox[i].SetColor(randomColors[i]);
            }
            // With three box balls the current ball gets the fourth shuffled colour, so no two
            // balls share an entry of the list.
            CurrentBall.SetColor(randomColors[BallsFromBox.Count]);
            CurrentBall.StartPosition = BallStartPosition;
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            // Input stays off until StartIntro decides whether the intro must be heard first.
            ManipulationReporter.enabled = false;
            _shutterAnimating = false;
            foreach (var answer in Answers)
            {
                answer.CloseShutter();
            }
            HideCurrentBall();
            // InitRound must run before InitSet because InitSet picks the current card from the
            // list InitCards builds.
            InitRound();
            InitSet();
            Application.AppMediaPlayer.BackgroundMusicTurnVolumeOff();
            Application.AppMediaPlayer.PlayParkAmbience();
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            StartIntro();
            OpenShutterAndBallToStart();
        }

        public override void OnNavigatedFrom()
        {
            CancelAllAnimations();
            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();
            base.OnNavigatedFrom();
        }

        #region Init sets
        private void InitRound()
        {
            // Shows the last digit of the passed count, e.g. 12 passed levels selects the sprite
            // named "2".
            GameDisplay.spriteName = (PassedLevelsCount % 10).ToString();
            TasksManager.PrepareTasks();
            InitCards();
        }
        /// <summary>
        /// On the first visit input is off until the intro sound line finishes, then the callback
        /// enables it; after that _introListened keeps input on from the start.
        /// </summary>
        private void StartIntro()
        {
            ManipulationReporter.enabled = _introListened;
            var sounds = TasksManager.GetIntroSounds();
            Application.AppMediaPlayer.PlaySoundsLine(
                () =>
                {
                    ManipulationReporter.enabled = _introListened = true;
                },
                TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(0.2),
                sounds);
            LockAndUnlockRepeatButton(sounds);
        }
        #endregion

        /// <summary>
        /// The checks run in a fixed order: an event that restarts the gesture, voices an answer or
        /// voices the card is consumed there and never reaches the tap/swipe logic below.
        /// </summary>
        private void OnPointerManipulate(object sender, List<Pointer> pointers)
        {
            if (CurrentBall.IsAnimated)
            {
                return;
            }
            if(_shutterAnimating) { return; }
            // A Down in the batch always restarts tracking, even if another pointer's gesture was
            // in progress.
            var pointer = pointers.FirstOrDefault(p => p.Action == PointerActionEnum.Down);
            if (pointer != null)
            {
                ActivePointerId = pointer.Id;
                StartManipulationPosition = pointer.Position;
                StartTimeManipulation = Time.timeSinceLevelLoad;
            }
            if (ActivePointerId == null)
            {
                return;
            }
            var activePointer = pointers.FirstOrDefault(p => p.Id == ActivePointerId);
            // If the tracked pointer is missing from this batch, the gesture is abandoned.
            if (activePointer == null)
            {
                ActivePointerId = null;
                return;
            }
            if (UpdateStartPointIfNeed(activePointer))
            {
                return;
            }
            if (VoiceAnswerIfTapped(activePointer))
            {
                return;
            }
            if (VoiceCardIfTapped(activePointer))
            {
                return;
            }
            if (activePointer.Action == PointerActionEnum.Up && TapAllowed(StartManipulationPosition, activePointer.Position))
            {
                Tap(StartManipulationPosition);
                ActivePointerId = null;
            }
            else if (activePointer.Action == PointerActionEnum.Move && SwipeAllowed(StartManipulationPosition, activePointer.Position))
            {
                Swipe(StartManipulationPosition, activePointer.Position);
                ActivePointerId = null;
            }
        }

        /// <summary>
        /// Compares the direction from the start to the previous point (v1) with the step from the
        /// previous point to now (v2). A turn over 15 degrees restarts the gesture at the current
        /// point and consumes the event, so a later swipe is measured from the last bend. Example:
        /// start (0,0), previous (0,100), now (50,150) gives v1 (0,100) and v2 (50,50), an angle of
        /// 45, so tracking restarts. An angle within 0.1 of 90 is not treated as a turn.
        /// </summary>
        private bool UpdateStartPointIfNeed(Pointer pointer)
        {
            if (_prevManipulationPosition != null)
            {
                var v1 = _prevManipulationPosition.Value - StartManipulationPosition;
                var v2 = pointer.Position - _prevManipulationPosition.Value;

                if (v1 != Vector3.zero && v2 != Vector3.zero)
                {
                    var angle = Vector2.Angle(v1, v2);
                    if (angle > 15 && Math.Abs(angle - 90) > 0.1)
                    {
                        ActivePointerId = pointer.Id;
                        StartManipulationPosition = pointer.Position;
                        StartTimeManipulation = Time.timeSinceLevelLoad;
                        _prevManipulationPosition = null;
                        return true;
                    }
                }
            }
            // Stored even when no restart happens, so every event compares against the one before
            // it.
            _prevManipulationPosition = pointer.Position;
            return false;
        }

        /// <summary>
        /// Voices the card only on release, and only when both the press and release points,
        /// converted to world space through the UI camera, fall inside CardsBoxCollider; the
        /// distance between them is not checked.
        /// </summary>
        private bool VoiceCardIfTapped(Pointer pointer)
        {
            if (pointer.Action == PointerActionEnum.Up)
            {
                var upPoint = UICamera.mainCamera.ScreenToWorldPoint(pointer.Position);
                var startPoint = UICamera.mainCamera.ScreenToWorldPoint(StartManipulationPosition);
                if (CardsBoxCollider.bounds.Contains(upPoint))
                {
                    if(CardsBoxCollider.bounds.Contains(startPoint))
                    {
                        TasksManager.SoundCard(CurrentCard);
                        ActivePointerId = null;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same rule as the card check, applied to each answer; the first answer containing both
        /// points is voiced and the gesture ends.
        /// </summary>
        private bool VoiceAnswerIfTapped(Pointer pointer)
        {
            if (pointer.Action == PointerActionEnum.Up)
            {
                var upPoint = UICamera.mainCamera.ScreenToWorldPoint(pointer.Position);
                var startPoint = UICamera.mainCamera.ScreenToWorldPoint(StartManipulationPosition);
                var tappingAnswer = Answers.FirstOrDefault(a => a.ContainsPoint(upPoint) && a.ContainsPoint(startPoint));
                if ( tappingAnswer!= null)
                {
                    TasksManager.SoundAnswer(tappingAnswer);
                    ActivePointerId = null;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts a swipe that starts on the ball, ends on it, or passes by it. "Passes by" means
        /// the perpendicular distance from the ball centre to the swipe line,
        /// |start→ball|·sin(angle), is under the radius, and the ball lies between the ends (both
        /// angles under 90). The swipe must also be longer than half the radius and not point
        /// downward. Example: r 40, ball (100,100), start (100,0), end (100,200) gives distance 0,
        /// length 200 &gt; 20, pointing up, so it is allowed.
        /// </summary>
        private bool SwipeAllowed(Vector2 startPosition, Vector2 endPosition)
        {
            var r = CurrentBall.RadiusInScreenCoords;
            var bp = UICamera.mainCamera.WorldToScreenPoint(CurrentBall.transform.position);
            var stB = bp - StartManipulationPosition;
            var stE = new Vector3(endPosition.x, endPosition.y) - StartManipulationPosition;
            var bE = new Vector3(endPosition.x, endPosition.y) - bp;
            var dist = Vector2.Distance(StartManipulationPosition, bp) * Mathf.Sin(Mathf.Deg2Rad * Vector2.Angle(stB, stE));
            var startsOnBall = Vector2.Distance(bp, startPosition) < r;
            var endsOnBall = Vector2.Distance(bp, endPosition) < r;
            var passesByBall = dist < r && Vector2.Angle(stB, stE) < 90 && Vector2.Angle(bE, stE) < 90;
            // Any swipe within 90 degrees of straight down, i.e. with a negative y part in screen
            // coordinates, is rejected.
            var pointsDown = Vector2.Angle(-Vector2.up, stE) < 90;
            var d = Vector2.Distance(startPosition, endPosition);
            return (startsOnBall || endsOnBall || passesByBall) && d > r/2 && !pointsDown;
        }

        private bool TapAllowed(Vector2 startPosition, Vector2 endPosition)
        {
            return (startPosition - endPosition).magnitude < TapEpsilon;
        }

        /// <summary>
        /// Chooses the target whose direction from the ball has the largest cosine with the swipe
        /// direction, i.e. the smallest angle to it.
        /// </summary>
        private void Swipe(Vector2 startPosition, Vector2 endPosition)
        {
            var swipeVector2 = endPosition - startPosition;
            var maxCos = float.MinValue;
            BallTargetPosition closestTargetPosition = null;
            foreach (var targetPosition in TargetPositions)
            {
                var dV = targetPosition.transform.localPosition - CurrentBall.transform.localPosition;
                var cos = Vector2.Dot(((Vector2)dV).normalized, swipeVector2.normalized);
                if (cos > maxCos)
                {
                    maxCos = cos;
                    closestTargetPosition = targetPosition;
                }
            }
            if (closestTargetPosition != null)
            {
                // Swipe speed in screen units per second. A faster swipe gives a smaller factor:
                // 350 units in 0.5 s gives v 700 and a factor of 0.25, while a tap always uses 1.
                var v = swipeVector2.magnitude/(Time.timeSinceLevelLoad - StartTimeManipulation);
                MoveBallToPosition(closestTargetPosition, 175 / v);
            }
        }

        /// <summary>
        /// Moves the ball only when the release point, in world space, lies inside a target's
        /// BoxCollider bounds; otherwise the tap does nothing.
        /// </summary>
        private void Tap(Vector2 position)
        {
            var world = UICamera.mainCamera.ScreenToWorldPoint(position);
            var tappedTargetPosition =
                TargetPositions.FirstOrDefault(tp => tp.BoxCollider.bounds.Contains(world));
            if (tappedTargetPosition == null)
            {
                return;
            }
            MoveBallToPosition(tappedTargetPosition, 1); 
        }

        private void MoveBallToPosition(BallTargetPosition targetPosition, float speedFactor)
        {
            // CheckAnswer runs only after the ball's animation completes, and input is ignored
            // meanwhile through CurrentBall.IsAnimated.
            CurrentBall.AnimateTo(targetPosition, speedFactor, () => CheckAnswer(targetPosition));
        }

        private void CheckAnswer(BallTargetPosition targetPosition)
        {
            // On a match the level is counted before NeedShowAchivement is asked, so the check
            // sees the new count. The progress bar animates only after the success sounds finish,
            // and its completion leads into FinishCurrentTask.
            if (TasksManager.Match(targetPosition.Answer.Value))
            {
                Debug.Log("correct answer");
                HideCurrentBall();
                IncreasePassedLevelCount();
                if (NeedShowAchivement())
                {
                    LockRepeatButton();
                    MakeNavigationButtonsGray();
                    RewardsDataManager.Instance.TryWinDecoration(GetType());
                }
                var successSounds = TasksManager.GetSuccessSounds();
                Application.AppMediaPlayer.PlaySoundsLine(() =>
                {
                    AnimateUpdateProgressBar(FinishCurrentTask, TimeSpan.Zero);
                }, 
                successSounds);
                LockAndUnlockRepeatButton(successSounds);
            }
            else
            {
                Debug.Log("incorrect answer");
                Application.AppMediaPlayer.PlayIncorrectSound();
                // Returning the ball also rotates the ball colours, so each retry uses the next
                // colour.
                BallToStart();
            }
        }

        /// <summary>
        /// After the card slides 1200 units to the right, the page either ends the game or
        /// advances. In that case InitSet picks the next card and answers while the shutters are
        /// closed, and then the shutters reopen and bring the ball back.
        /// </summary>
        private void FinishCurrentTask()
        {
            GameDisplay.spriteName = (PassedLevelsCount % 10).ToString();
            CloseShutter();
            CurrentCard.GoAwayAnimation(new Vector2(1200,0), () =>
            {
                if (NeedShowAchivement())
                {
                    OnGameFinish();
                }
                else
                {
                    TasksManager.GoToNextTask();
                    InitSet();
                    Application.AppMediaPlayer.PlaySoundEffect("rhyming_words/rhyming_words_score", false);
                    OpenShutterAndBallToStart();
                }
            });
        }

        private void HideCurrentBall()
        {
            CurrentBall.gameObject.SetActive(false);
        }

        /// <summary>
        /// Every answer gets its own closing callback, and each clears _shutterAnimating. Input can
        /// therefore resume as soon as the first shutter finishes.
        /// </summary>
        private void CloseShutter()
        {
            Application.AppMediaPlayer.PlaySoundEffect("rhyming_words/rhyming_words_score_window_opening_CORRECTED4", false);
            _shutterAnimating = true;
            foreach (var answer in Answers)
            {
                answer.AnimateShutterClosing(() =>
                {
                    Application.AppMediaPlayer.StopSoundEffect("rhyming_words/rhyming_words_score_window_opening_CORRECTED4");
                    _shutterAnimating = false;
                });
            }
        }

        private void OpenShutterAndBallToStart()
        {
            Application.AppMediaPlayer.PlaySoundEffect("rhyming_words/rhyming_words_score_window_opening_CORRECTED4", false);
            _shutterAnimating = true;
            // Captured by all the callbacks, so only the first finished opening resets and shows
            // the ball. The ball is moved to its start before it is activated.
            var showedBall = false;
            foreach (var answer in Answers)
            {
                answer.AnimateShutterOpening(() =>
                {
                    Application.AppMediaPlayer.StopSoundEffect("rhyming_words/rhyming_words_score_window_opening_CORRECTED4");
                    _shutterAnimating = false;
                    if (!showedBall)
                    {
                        BallToStart();
                        CurrentBall.gameObject.SetActive(true);
                    }
                    showedBall = true;
                });
            }
        }

        private void InitSet()
        {
            InitNextCard();
            SetAnswers();
        }

        private void SetAnswers()
        {
            for (var i = 0; i < Answers.Count; i++)
            {
                TasksManager.PrepareAnswer(Answers[i], i);
            }
        }

        private void InitNextCard()
        {
            // Orders the round's cards by Depth, highest first, and skips one card per passed
            // level. With PassedLevelsCount 2 the third card in that order becomes current, and
            // the result is null if the list runs out.
            CurrentCard = _currentCards.OrderByDescending(c => c.Depth).Skip(PassedLevelsCount).FirstOrDefault();
        }

        /// <summary>
        /// Uses the first QuestionsCount cards of AllCards and hides the rest. Only the `left`
        /// unanswered ones are prepared, with depths counting down to 0. Example: 5 questions with
        /// 2 passed gives left 3, so cards 0–2 get depths 2, 1 and 0, and cards 3 and 4 are hidden.
        /// AllCards must hold at least `left` cards, or the first loop indexes past the list.
        /// </summary>
        private void InitCards()
        {
            int left = TasksManager.QuestionsCount() - PassedLevelsCount;
            _currentCards = AllCards.Take(TasksManager.QuestionsCount()).ToList();
            foreach (var card in AllCards)
            {
                if (!_currentCards.Contains(card))
                {
                    card.gameObject.SetActive(false);
                }
            }
            int depth = left - 1;
            for (var i = 0; i < left; i++)
            {
                TasksManager.PrepareCard(_currentCards[i], depth - i);
                _currentCards[i].MoveToStartPosition();
                _currentCards[i].gameObject.SetActive(true);
            }
            for (var i = left; i < _currentCards.Count; i++)
            {
                _currentCards[i].gameObject.SetActive(false);
            }
        }

        private void BallToStart()
        {
            CurrentBall.ToStart();
            ShiftBallsColors();
        }

        /// <summary>
        /// Rotates colours one step: the current ball takes the first box colour, each box ball
        /// takes its neighbour's, and the last takes the current ball's old colour. Example:
        /// current R with box [G,B,Y] becomes current G with box [B,Y,R]. BallsFromBox must not be
        /// empty.
        /// </summary>
        private void ShiftBallsColors()
        {
            var color = CurrentBall.Color;
            CurrentBall.SetColor(BallsFromBox[0].Color);
            for (var i = 0; i < BallsFromBox.Count - 1; i++)
            {
                BallsFromBox[i].SetColor(BallsFromBox[i+ 1].Color);
            }
            BallsFromBox[BallsFromBox.Count - 1].SetColor(color);
        }


        private void CancelAllAnimations()
        {
            // Runs before sounds stop when leaving the page, so no card or answer callback fires
            // into a page that is no longer shown.
            foreach (var card in _currentCards)
            {
                card.CancelAnimations();
            }
            foreach (var ans in Answers)
            {
                ans.CancelAnimations();
            }
        }
        /// <summary>
        /// Replays the intro without changing whether input is enabled, unlike StartIntro.
        /// </summary>
        protected override void RepeatTask()
        {
            var sounds = TasksManager.GetIntroSounds();
            Application.AppMediaPlayer.PlaySoundsLine(sounds);
            LockAndUnlockRepeatButton(sounds);
        }
    }
}
