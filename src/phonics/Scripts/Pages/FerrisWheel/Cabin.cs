/*
 * Implements a Ferris-wheel cabin that follows its Mount every frame and shows a word as a prefix
 * label plus a letter label holding "_" until ShowKid reveals the correct letter. A tap on the
 * collider plays the word sound and raises VoicedWordOnClick, but only when EnableTouches and
 * IsDown are set and WordSound is not empty. Text effects are Storyboard and DispatcherTimer
 * components added to the GameObject. Each new one destroys its predecessor, and StopAnimateText
 * destroys them all and restores the labels' initial look. AnimateEnlargeWord pulses the letter at
 * once, then pulses the whole word after 1.2 seconds.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using Object = System.Object;

namespace phonics.Scripts.Pages.FerrisWheel
{
    public class Cabin : MonoBehaviour
    {
        public UISprite Kid;
        public UILabel Prefix;
        public UILabel Letter;
        public BoxCollider BoxCollider;
        public String WordSound;
        public GameObject Mount;
        public String CorrectLetter;
        public Boolean IsSolved;
        /// <summary>
        /// These components are kept so they can be destroyed before a replacement is added or when
        /// animations stop.
        /// </summary>
        private Storyboard _textAnimation;
        private Storyboard _suffixAnimation;
        private DispatcherTimer _textAnimationTimer;
        /// <summary>
        /// Both flags can be set from outside but read only inside the class, where together they
        /// gate tap handling.
        /// </summary>
        public Boolean EnableTouches { private get; set; }
        public Boolean IsDown { private get; set; }

        public event Action VoicedWordOnClick;

        protected virtual void OnVoicedWordOnClick()
        {
            // Copying the handler to a local first means an unsubscribe between the null check and
            // the call cannot leave a null invocation.
            Action handler = VoicedWordOnClick;
            if (handler != null) handler();
        }

        private void Awake()
        {
            UIEventListener.Get(BoxCollider.gameObject).onClick += delegate(GameObject go)
            {
                if (EnableTouches && IsDown && !String.IsNullOrEmpty(WordSound))
                {
                    phonics.Scripts.Application.AppMediaPlayer.PlaySound(WordSound);
                    OnVoicedWordOnClick();
                }
            };
        }

        private void Update()
        {
            // Only position is copied, so the cabin rides along with the wheel while its own
            // rotation stays unchanged.
            transform.position = Mount.transform.position;
        }

        /// <summary>
        /// Resets the cabin for a new word. For example, Init("ca", 't', clip) shows "ca" and "_",
        /// with CorrectLetter set to "t". Running animations are stopped, the kid is hidden and
        /// IsSolved is cleared.
        /// </summary>
        public void Init(String prefix, Char correctLetter, String wordSound)
        {
            WordSound = wordSound;
            CorrectLetter = correctLetter.ToString();
            Prefix.text = prefix;
            Letter.text = "_";
            StopAnimateText();
            Kid.gameObject.SetActive(false);
            Debug.Log("$$$ " + prefix + CorrectLetter);
            IsSolved = false;
        }

        /// <summary>
        /// Restores every property the animations change: no outline, letter scale 1.2, parent
        /// scale 1 and black text.
        /// </summary>
        private void SetLabelInitialView()
        {
            Letter.effectStyle = Prefix.effectStyle = UILabel.Effect.None;
            Letter.transform.localScale = 1.2f * Vector3.one;
            Letter.transform.parent.localScale = Vector3.one;
            Letter.color = Prefix.color = Color.black;
        }

        /// <summary>
        /// Builds a 700 ms auto-reversing pulse that scales Letter's parent from 1 to 1.5 and
        /// shifts both labels from black to blue. A timer starts the pulse after beginTime and
        /// turns the outline on. On completion, StopAnimateText resets the look and then onComplete
        /// runs.
        /// </summary>
        public void AnimateText(TimeSpan beginTime, Action onComplete)
        {
            if (_textAnimation != null)
            {
                Destroy(_textAnimation);
            }

            _textAnimation = gameObject.AddComponent<Storyboard>();

            TimeSpan duration = TimeSpan.FromMilliseconds(700);
            DoubleAnimation scaleAnimation = new DoubleAnimation
            {
                AutoReverse = true,
                From = 1.0f,
                To = 1.5f,
                Duration = duration
            };
            scaleAnimation.Tick += (Object value) =>
            {
                Letter.transform.parent.transform.localScale = Vector2.one * (Single) value;
            };

            var colorAnimation = new Vector4Animation
            {
                AutoReverse = true,
                From = Color.black,
                To = Color.blue,
                Duration = duration
            };
            colorAnimation.Tick += delegate(Object value)
            {
                Vector4 colorVector = (Vector4) value;
                Prefix.color = Letter.color = (Color) colorVector;
            };

            _textAnimation.Children.Add(scaleAnimation);
            _textAnimation.Children.Add(colorAnimation);   
            _textAnimation.Completed += delegate(Object sender, EventArgs args)
            {
                StopAnimateText();
                if (onComplete != null)
                {
                    onComplete();
                }
            };
            
            // Destroying any earlier timer leaves only one pending start for the new storyboard.
            if (_textAnimationTimer != null)
            {
                Destroy(_textAnimationTimer);
            }

            _textAnimationTimer = gameObject.AddComponent<DispatcherTimer>();
            _textAnimationTimer.Interval = beginTime;
            _textAnimationTimer.Tick += delegate(Object sender, EventArgs args)
            {
                Prefix.effectStyle = Letter.effectStyle = UILabel.Effect.Outline;
                _textAnimation.Begin();
            };

            _textAnimationTimer.Begin();
        }

        public void StopAnimateText()
        {
            if (_textAnimationTimer != null)
            {
                Destroy(_textAnimationTimer);
            }
            if (_textAnimation != null)
            {
                Destroy(_textAnimation);
            }
            if (_suffixAnimation != null)
            {
                Destroy(_suffixAnimation);
            }

            SetLabelInitialView();
        }

        /// <summary>
        /// A kidNumber of 3 shows the sprite "Kids_3". The blank is replaced with the correct
        /// letter.
        /// </summary>
        public void ShowKid(Int32 kidNumber)
        {
            Kid.gameObject.SetActive(true);
            Kid.spriteName = "Kids_" + kidNumber;
            Letter.text = CorrectLetter;
            IsSolved = true;
        }

        /// <summary>
        /// Resets first, then runs the 500 ms letter pulse at once and the whole-word pulse 1200 ms
        /// later, so the two play one after the other.
        /// </summary>
        public void AnimateEnlargeWord(Action onComplete)
        {
            StopAnimateText();
            Letter.effectStyle = UILabel.Effect.Outline;
            RunSuffixAnimation();
            RunWholeWordAnimation(onComplete);
        }


        private void RunWholeWordAnimation(Action onComplete)
        {
            AnimateText(TimeSpan.FromMilliseconds(1200), onComplete);
        }

        /// <summary>
        /// Starts at 1.2, the same letter scale SetLabelInitialView sets, grows to 2.0 and
        /// reverses. On completion the letter returns to black with no outline.
        /// </summary>
        private void RunSuffixAnimation()
        {
            DoubleAnimation animation = new DoubleAnimation
            {
                AutoReverse = true,
                Duration = TimeSpan.FromMilliseconds(500),
                From = 1.2f,
                To = 2.0f
            };
            animation.Tick += delegate(Object value)
            {
                Letter.transform.localScale = Vector3.one * (Single) value;
            };

            if (_suffixAnimation != null)
            {
                Destroy(_suffixAnimation);
            }
            _suffixAnimation = gameObject.AddComponent<Storyboard>();
            _suffixAnimation.Children.Add(animation);
            _suffixAnimation.Completed += delegate(Object sender, EventArgs args) { UnificateColorOfWord(); };

            _suffixAnimation.Begin();
        }

        private void UnificateColorOfWord()
        {
            Letter.color = Color.black;
            Letter.effectStyle = UILabel.Effect.None;
        }

        public void CancelAllAnimations()
        {
            StopAnimateText();
        }
    }
}
