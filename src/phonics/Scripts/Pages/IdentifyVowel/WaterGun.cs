/*
 * Implements a water gun that the player drags horizontally, clamped between MinXPosition and
 * MaxXPosition, and that fires with a frame-by-frame jet sprite animation. Awake wires NGUI input:
 * a press arms dragging, each drag moves the gun by the pointer delta divided by the layout scale,
 * and a release raises OnUp. OnDragBegan is raised once per press. Input is ignored while the jet
 * animation runs or the hand hint animates. Init must supply the layout scale before dragging,
 * because every drag divides by it. ShowIntro plays a hand hint, slides the gun to x 0 (clamped)
 * after one second, and then fires once.
 */
using System;
using System.Collections;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.HandHint.Drag;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.IdentifyVowel
{
    public class WaterGun : MonoBehaviour
    {
        /// <summary>
        /// This is the last jet frame. Frames use the sprite names Jet_1 up to
        /// Jet_&lt;MaxJetSpriteIndex&gt;.
        /// </summary>
        public int MaxJetSpriteIndex = 7;

        public float MinXPosition;
        public float MaxXPosition;
        public UISprite Jet;
        public BoxCollider BoxCollider;
        public int CurrentJetSpriteIndex;
        private DispatcherTimer _jetAnimation;
        public bool IsAnimationRun;
        public DragHandHint HintHand;
        private float _gameLayoutScaleCoeff;
        private Storyboard _moveToAnimation;
        private DispatcherTimer _introAnimationTimer;

        /// <summary>
        /// These flags are true while the current press has already raised OnDragBegan or the
        /// pointer is down. InitJet and each press/release clear them.
        /// </summary>
        private bool _dragBegan;
        private bool _fingerDown;

        public event Action OnUp;
        public event Action OnDragBegan;

        private void Awake()
        {
            InitJet();
            _dragBegan = false;
            _fingerDown = false;
            var listener = UIEventListener.Get(gameObject);
            listener.onClick += go =>
            {
                if (HintHand.IsAnimating)
                    return;
            };
            listener.onDrag += (go, delta) =>
            {
                if (IsAnimationRun)
                    return;

                if (HintHand.IsAnimating)
                    return;

                if (!_fingerDown)
                    return;

                // This converts the pointer delta into the gun's local units under the scaled
                // layout. For example, at scale 0.5 a 10-unit drag moves the gun 20 units, and
                // MoveTo then clamps the result.
                float deltaX =  delta.x/_gameLayoutScaleCoeff;
                var newPosition = transform.localPosition.x + deltaX;
                MoveTo(newPosition);
                // _dragBegan is set, and the move sound starts, only when a handler is subscribed
                // to OnDragBegan.
                if (!_dragBegan && OnDragBegan != null)
                {
                    OnDragBegan();
                    _dragBegan = true;
                    Application.AppMediaPlayer.PlaySoundEffect("identify_vowels/identify_vowels_water_gun_move", false, true, 0.6f);
                }
            };
            listener.onPress += (go, pressed) =>
            {
                if (HintHand.IsAnimating)
                    return;

                if (IsAnimationRun)
                    return;

                // Both press and release clear _dragBegan, so the next drag raises OnDragBegan
                // again.
                _dragBegan = false;

                if (pressed)
                {
                    _fingerDown = true;
                }
                else
                {
                    _fingerDown = false;
                    if (OnUp != null)
                        OnUp();
                    Application.AppMediaPlayer.StopSoundEffect("identify_vowels/identify_vowels_water_gun_move");
                }
            };

            // The gun starts at the right edge of its range.
            MoveTo(MaxXPosition);
        }

        public void ShowIntro()
        {
            HintHand.Init(Vector2.zero, Vector2.one, TimeSpan.FromSeconds(2.2f), null, true);
            HintHand.Play();

            if (_introAnimationTimer != null)
                Destroy(_introAnimationTimer);

            _introAnimationTimer = gameObject.AddComponent<DispatcherTimer>();
            _introAnimationTimer.Interval = TimeSpan.FromMilliseconds(350);
            _introAnimationTimer.IsLooped = true;
            var introState = 0;
            // Tick 0 fires the jet and tick 1 stops the looping timer, so the intro fires exactly
            // once. The timer is only started when the intro move completes, in MoveWithDelay.
            _introAnimationTimer.Tick += (sender, args) =>
            {
                if (introState == 0)
                {
                    FireAnimation(null);
                }

                if (introState == 1)
                {
                    _introAnimationTimer.Stop();
                }
                introState++;
            };

            StartCoroutine(MoveWithDelay());
        }

        private IEnumerator MoveWithDelay()
        {
            yield return new WaitForSeconds(1f);

            var startX = transform.localPosition.x;
            var targetX = NormalizeXPosition(0);

            // The intro shot is chained to the end of the slide to the centre.
            AnimateMoveTo(startX, targetX, TimeSpan.FromSeconds(1.5), () => _introAnimationTimer.Begin());
        }

        public void AnimateMoveTo(float newXPosition, Action callback)
        {
            var startX = transform.localPosition.x;
            var targetX = NormalizeXPosition(newXPosition);
            // The duration is 0.5 ms per unit of distance. For example, a 400-unit move takes 200
            // ms, and a move to the current x takes zero.
            var duration = TimeSpan.FromMilliseconds(0.5f * Mathf.Abs(targetX - startX));
            AnimateMoveTo(startX, targetX, duration, callback);
        }

        /// <summary>
        /// Replaces any running move storyboard, then animates only X from startX to targetX. The
        /// callback runs when the storyboard completes.
        /// </summary>
        private void AnimateMoveTo(float startX, float targetX, TimeSpan duration, Action callback)
        {
            if (_moveToAnimation != null)
                Destroy(_moveToAnimation);

            _moveToAnimation = gameObject.AddComponent<Storyboard>();
            var animation = new DoubleAnimation
                {
                    From = startX,
                    To = targetX,
                    Duration = duration
                };
            animation.Tick += x =>
                {
                    var p = transform.localPosition;
                    p.x = (float) x;
                    transform.localPosition = p;
                };
            _moveToAnimation.Children.Add(animation);
            _moveToAnimation.Completed += (sender, args) =>
                {
                    if (callback != null)
                        callback();
                };
            _moveToAnimation.Begin();
        }

        private void MoveTo(float newXPosition)
        {
            var t = transform.localPosition;
            t.x = NormalizeXPosition(newXPosition);
            transform.localPosition = t;
        }

        /// <summary>
        /// Clamps x into the range. For example, with Min -300 and Max 300, 350 becomes 300 and
        /// -400 becomes -300.
        /// </summary>
        private float NormalizeXPosition(float x)
        {
            if (x < MinXPosition)
                x = MinXPosition;
            if (x > MaxXPosition)
                x = MaxXPosition;
            return x;
        }

        /// <summary>
        /// The scale stored here is the divisor for drag deltas. The call also resets the jet and
        /// input flags through InitJet.
        /// </summary>
        public void Init(float gameLayoutScaleCoeff)
        {
            _gameLayoutScaleCoeff = gameLayoutScaleCoeff;
            InitJet();
        }

        /// <summary>
        /// Setting IsAnimationRun blocks drag and press handling until the jet finishes. Every 100
        /// ms the frame index advances from its current value. Starting from frame 1, frames 2 to 7
        /// show and the seventh tick, about 700 ms in, passes MaxJetSpriteIndex. At that point the
        /// jet is hidden and reset through InitJet, input is unlocked, and the callback runs.
        /// </summary>
        public void FireAnimation(Action callback)
        {
            Jet.gameObject.SetActive(true);
            IsAnimationRun = true;

            if (_jetAnimation != null)
                Destroy(_jetAnimation);

            _jetAnimation = gameObject.AddComponent<DispatcherTimer>();
            _jetAnimation.IsLooped = true;
            _jetAnimation.Interval = TimeSpan.FromMilliseconds(100);
            _jetAnimation.Tick += (sender, args) =>
            {
                CurrentJetSpriteIndex = CurrentJetSpriteIndex + 1;
                if (CurrentJetSpriteIndex > MaxJetSpriteIndex)
                {
                    _jetAnimation.Stop();
                    InitJet();
                    IsAnimationRun = false;
                    if (callback != null)
                        callback();
                }
                else
                {
                    SetJet(CurrentJetSpriteIndex);
                }
            };
            _jetAnimation.Begin();
        }

        /// <summary>
        /// Returns the jet to frame 1 and hides it, unlocks input, clears the drag flags and
        /// destroys any jet timer.
        /// </summary>
        private void InitJet()
        {
            SetJet(1);
            Jet.gameObject.SetActive(false);
            IsAnimationRun = false;
            _dragBegan = false;
            _fingerDown = false;

            if (_jetAnimation != null)
                Destroy(_jetAnimation);
        }

        private void SetJet(int spriteIndex)
        {
            CurrentJetSpriteIndex = spriteIndex;
            Jet.spriteName = "Jet_" + spriteIndex;
        }
    }
}
