/*
 * Builds a row of letter choices for each question: up to three distractors plus the correct
 * letter, in a freshly instantiated AnswersSet placed off to the side. The new set slides into
 * view while the previous set slides out. When the slide finishes, the old set is destroyed and
 * the new one becomes CurrentAnswers. _isAnswerAnimating makes ShowAnswers ignore calls while a
 * slide runs. AnswersSet owns a per-set Storyboard that animates its x position and fills its
 * CubeAnswer items with letters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;

namespace phonics.Scripts.Pages.BuildBlocks
{
    public class AnswersManager : MonoBehaviour
    {
        #region Fields
        public GameObject AnswerContainer;
        public GameObject AnswersSetPrefab;
        public AnswersSet CurrentAnswers;
        public AnswersSet NextAnswers;
        /// <summary>
        /// Local position where a new set appears; an outgoing set slides to -NextSetOffset.x, the
        /// mirror position.
        /// </summary>
        public Vector2 NextSetOffset;
        #region Animation helper fields
        /// <summary>
        /// Set while a slide runs; ShowAnswers returns at once while it is true, and
        /// RemoveAllAnswers clears it.
        /// </summary>
        private bool _isAnswerAnimating;
        #endregion

        #region Timer fields
        /// <summary>
        /// Pending delayed removal; AnswersGoAwayAfterDelay destroys it before making a new one, so
        /// at most one is scheduled.
        /// </summary>
        private Assets.FenvilorLib.Unity3D.Timer.DispatcherTimer _answersDelayTimer;
        #endregion
        #endregion

        #region Props
        /// <summary>
        /// The choice in the newest set whose Letter equals the current letter; null if no choice
        /// matches.
        /// </summary>
        public CubeAnswer RightSticker { get; private set; } 
        #endregion

        /// <summary>
        /// Example: letters [a,b,c,k,x] with current c removes c and k, keeps three shuffled
        /// letters from [a,b,x], adds c and shuffles again so the correct letter lands anywhere.
        /// List.Remove drops only the first match, so a letter repeated in allLetters can still
        /// appear as a distractor.
        /// </summary>
        public void ShowAnswers(string currentLetter, int questionIndex, string nameFormat, string folderForegrounds, List<string> allLetters, Action onComplete)
        {
            if(_isAnswerAnimating)
            {
                return;
            }
            var fake = new List<string>(allLetters);
            fake.Shuffle();
            fake = RemoveSameLetters(fake, currentLetter).Take(3).ToList();
            fake.Add(currentLetter);
            fake.Shuffle();

            var go = Instantiate(AnswersSetPrefab);
            go.transform.parent = AnswerContainer.transform;
            go.transform.localScale = Vector2.one;
            go.transform.localPosition = NextSetOffset;
            NextAnswers = go.GetComponent<AnswersSet>();
            NextAnswers.SetAnswers(fake, questionIndex, nameFormat, folderForegrounds);
            NextAnswers.DownDepthAnswers();
            if(CurrentAnswers != null)
            {
                CurrentAnswers.DownDepthAnswers();
            }

            ScrollToNextAnswers(onComplete);
            // Assigned right after the slide is started, not in its completion callback.
            RightSticker = NextAnswers.Answers.Find(a => a.Letter == currentLetter);
        }

        /// <summary>
        /// The new set slides to x 0 while any visible current set slides out. In the completion
        /// callback onComplete runs before the swap, so it still sees the old CurrentAnswers and
        /// the new set in NextAnswers.
        /// </summary>
        private void ScrollToNextAnswers(Action onComplete)
        {
            _isAnswerAnimating = true;
            Application.AppMediaPlayer.PlaySoundEffect("first_letter_sound/first_letter_sound_new_items_slide", false);
            NextAnswers.MoveToAnimation(0, () =>
            {
                _isAnswerAnimating = false;
                if (onComplete != null)
                {
                    onComplete();
                }
                Application.AppMediaPlayer.StopSoundEffect("first_letter_sound/first_letter_sound_new_items_slide");
                if (CurrentAnswers != null)
                {
                    Destroy(CurrentAnswers.gameObject);
                }
                CurrentAnswers = NextAnswers;
                NextAnswers = null;
            });
            if(IsCurrentAnswersVisible)
            {
                CurrentAnswers.MoveToAnimation(-NextSetOffset.x, null);
            }
        }

        /// <summary>
        /// Slides the current set out with no replacement and destroys it when the slide ends.
        /// </summary>
        private void CurrentAnswersGoAway()
        {
            _isAnswerAnimating = true;
            Application.AppMediaPlayer.PlaySoundEffect("first_letter_sound/first_letter_sound_new_items_slide", false);
            CurrentAnswers.MoveToAnimation(-NextSetOffset.x, () =>
            {
                _isAnswerAnimating = false;
                Application.AppMediaPlayer.StopSoundEffect("first_letter_sound/first_letter_sound_new_items_slide");
                if (CurrentAnswers != null)
                {
                    Destroy(CurrentAnswers.gameObject);
                }
                CurrentAnswers = null;
            });
        }

        /// <summary>
        /// Waits 1500 ms and checks visibility when the timer ticks, not when it is scheduled, so a
        /// set already gone or hidden by then is left alone.
        /// </summary>
        public void AnswersGoAwayAfterDelay()
        {
            if(_answersDelayTimer != null)
            {
                Destroy(_answersDelayTimer);
            }
            _answersDelayTimer = gameObject.AddComponent<Assets.FenvilorLib.Unity3D.Timer.DispatcherTimer>();
            _answersDelayTimer.DestroyOnDisable = true;
            _answersDelayTimer.Interval = TimeSpan.FromMilliseconds(1500);
            _answersDelayTimer.Tick += (o, args) =>
            {
                if (IsCurrentAnswersVisible)
                {
                    CurrentAnswersGoAway();
                }
            };
            _answersDelayTimer.Begin();
        }

        private bool IsCurrentAnswersVisible
        {
            get { return CurrentAnswers != null && CurrentAnswers.gameObject.activeSelf; } 
        }

        /// <summary>
        /// Removes the correct letter and, for the pairs c/k and a/x, the other letter of the pair,
        /// so neither can appear as a distractor.
        /// </summary>
        private IEnumerable<string> RemoveSameLetters(IEnumerable<string> possibleLetters, string currentChar)
        {
            List<string> newAnsvers = new List<string>(possibleLetters);
            newAnsvers.Remove(currentChar);

            switch (currentChar)
            {
                case "c":
                    newAnsvers.Remove("k");
                    break;
                case "k":
                    newAnsvers.Remove("c");
                    break;
                case "a":
                    newAnsvers.Remove("x");
                    break;
                case "x":
                    newAnsvers.Remove("a");
                    break;
            }

            return newAnsvers;
        }

        /// <summary>
        /// Clears the animation flag as well, so an interrupted slide cannot leave ShowAnswers
        /// blocked.
        /// </summary>
        public void RemoveAllAnswers()
        {
            if (CurrentAnswers != null)
            {
                Destroy(CurrentAnswers.gameObject);
                CurrentAnswers = null;
            }
            if (NextAnswers != null)
            {
                Destroy(NextAnswers.gameObject);
                NextAnswers = null;
            }
            _isAnswerAnimating = false;
        }
    }

    public class AnswersSet : MonoBehaviour
    {
        #region Fields
        public List<CubeAnswer> Answers;
        public float StartPositionX;
        private Storyboard _setAnimation;
        #endregion

        private void Awake()
        {
            // Captures the prefab's initial x so MoveToStart can put the set back there.
            StartPositionX = gameObject.transform.localPosition.x;
        }

        public void DownDepthAnswers()
        {
            foreach (var answer in Answers)
            {
                answer.Depth = -1;
            }
        }

        /// <summary>
        /// Any running storyboard is destroyed first, so a new move starts from the current x and
        /// replaces the old one. It runs for 1000 ms and each tick writes only x, keeping y and z.
        /// </summary>
        public void MoveToAnimation(float targetXPosition, Action callback)
        {
            var setTransform = gameObject.transform;
            if(_setAnimation != null)
            {
                Destroy(_setAnimation);
            }
            _setAnimation = gameObject.AddComponent<Storyboard>();
            var animation = new DoubleAnimation
            {
                AutoReverse = false,
                Duration = TimeSpan.FromMilliseconds(1000),
                From = setTransform.localPosition.x,
                To = targetXPosition,
            };
            animation.Tick += x =>
            {
                var p = setTransform.localPosition;
                p.x = (float)x;
                setTransform.localPosition = p;
            };
            _setAnimation.Children.Add(animation);
            _setAnimation.Completed += (sender, args) =>
            {
                if (callback != null)
                {
                    callback();
                }
            };
            _setAnimation.Begin();
        }

        /// <summary>
        /// Fills the items in list order; letterAnswers must not hold more entries than Answers,
        /// and the question index is passed on as a string.
        /// </summary>
        public void SetAnswers(List<string> letterAnswers, int questionIndex, string nameFormat, string folderForegrounds)
        {
            for (int i = 0; i < letterAnswers.Count; i++)
            {
                var letter = letterAnswers[i];
                Answers[i].SetLetter(letter, questionIndex.ToString(), nameFormat, folderForegrounds);
            }
        }

        public void MoveToStart()
        {
            var position = gameObject.transform.localPosition;
            position.x = StartPositionX;
            gameObject.transform.localPosition = position;
        }
    }
}
