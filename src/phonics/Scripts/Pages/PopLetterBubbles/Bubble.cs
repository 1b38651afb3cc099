/*
 * A rising bubble that shows a letter or digit, or a star in its round variant. Two public Init
 * overloads feed a shared private Init that sets sprites, colours and the tap handler. Each frame,
 * Update moves the bubble by Speed, adds a sideways acceleration whose sign flips on either side
 * of StartPosition.x, and blends in a deflection after hitting another bubble. Update stops the
 * bubble once its lower edge passes YEndPosition, and only letter bubbles then report through
 * OnDestroyBubble. Pop hides the bubble and steps a three-tick splash before reporting. Error
 * flashes a red overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.StandardClasses;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using Phonics.Scripts.Paravozic;
using UnityEngine;
using Timer = Assets.FenvilorLib.Unity3D.Timer.DispatcherTimer;

namespace phonics.Scripts.Pages.PopLetterBubbles
{
    public class Bubble : MonoBehaviour
    {
        public string Letter;
        public Vector2 Speed;
        public float XAcceleration;
        public Vector2 StartPosition;
		public float YEndPosition;

        public Transform BubbleLayout;
        public UISprite Background;
        public UISprite RedWarning;
        public UILabel Label;
        public CircleCollider2D CircleCollider2D;
        public UIEventListener EventListener;
		public UISprite Star;

        public int ColorIndex;
        public int TypeIndex;
        public float PopFrameDuration = 0.3f;
        public bool IsPopped;

        public string SpriteNameTemplate = "bubble_{0}_{1}";
		public string StarNameTemplate = "star_{0}";
        public Action<Bubble> OnDestroyBubble;
        public Action<Bubble> OnTapBubble;
        public bool IsRoundBubble;

        public List<UISprite> SplashLayers;
        public UISprite ColoredSplashLayer;

        public List<Color32> Colors = new List<Color32>()
        {
            new Color32(255, 255, 255, 255), // white
            new Color32(0, 0, 191, 255),
            new Color32(0, 249, 0, 255),
            new Color32(161, 0, 186, 255),
            new Color32(255, 96, 0, 255),
            new Color32(255, 216, 0, 255),
            new Color32(255, 0, 0, 255),
        };

        private Timer _popAnimation;
        private bool IsEndPosition;

        private string _bubbleSplash = "bubble_splash_{0}_{1}";
        
        private Vector2 _speedAfterCollision;
        private Vector2 _resultSpeed;
        
        private float _timerAfterCollision;

        public void  Init(string letter, int typeIndex, int colorIndex, Vector2 speed, float xAcceleration, Vector2 startPosition, 
            Action<Bubble> destroyBubble, Action<Bubble> onTapBubble)
        {
            // The shared Init runs first with isRoundBubble false, so Label is shown and Star
            // hidden before the text is set.
            Init(colorIndex, typeIndex, speed, startPosition, onTapBubble, false);
            
            Letter = letter;

            XAcceleration = xAcceleration;

            // The end line mirrors the start below the centre; a start y of -500 gives an end y of
            // 500.
            YEndPosition = -StartPosition.y;

			OnDestroyBubble = destroyBubble;

            // Enumerable.All is true for an empty sequence, so an empty string also counts as a
            // number and gets the built-in Arial font.
            if (IsNumber(letter))
            {
                Font arial = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
                Label.ambigiousFont = arial;
            }
            Label.text = Letter;

            //смещение букв в верх и вниз отцентровки их
            if (IsAllUpper(letter))
            {
                // Labels such as "AB" are lowered by 7 units and "Ab" is not; the offset is
                // subtracted from the current position, so each call lowers it again.
                Label.transform.localPosition -= new Vector3(0f, 7f);
            }


        }

        private bool IsNumber(string str) { 
            return str.All(a => char.IsDigit(a));
        }

        private bool IsAllUpper(string input)
        {
            // Char.IsUpper is false for digits, so "12" is not treated as upper case; an empty
            // string returns true.
            for(int i = 0; i < input.Length; i++)
            {
                if (!Char.IsUpper(input[i]))
                    return false;
            }
            return true;
        }

        public void  Init(int colorIndex, int typeIndex, Vector2 speed, Vector2 startPosition, Action<Bubble> onTapBubble)
        {
            Init(colorIndex, typeIndex, speed, startPosition, onTapBubble, true);
            // Round bubbles stop with their lower edge at the centre line, and Update never
            // reports them through OnDestroyBubble.
            YEndPosition = 0;
			// Colour index 3 gives the sprite "star_3".
			Star.spriteName = string.Format(StarNameTemplate, ColorIndex);
        }

        private void Init(int colorIndex, int typeIndex, Vector2 speed, Vector2 startPosition, Action<Bubble> onTapBubble, bool isRoundBubble)
        {
            TypeIndex = typeIndex;
            IsRoundBubble = isRoundBubble;

			Star.gameObject.SetActive(isRoundBubble);
			Label.gameObject.SetActive(!isRoundBubble);

			Speed = speed;
            StartPosition = startPosition;
            ColorIndex = colorIndex;

            OnTapBubble = onTapBubble;

            // Splash layers stay hidden until Pop shows them.
            foreach (var splashLayer in SplashLayers)
            {
                splashLayer.gameObject.SetActive(false);
            }

            // ColorIndex must lie within Colors, 0 to 6.
            ColoredSplashLayer.color = Colors[ColorIndex];
            // Type 2 and colour 4 give "bubble_2_4"; the warning overlay always uses the colour-0
            // sprite of the same type, "bubble_2_0".
            Background.spriteName = string.Format(SpriteNameTemplate, typeIndex, ColorIndex);
            RedWarning.spriteName = string.Format(SpriteNameTemplate, typeIndex, 0);

            // The handler fires on press down only, and reads OnTapBubble when the press happens.
            EventListener.onPress += (go, state) =>
            {
                if (state && OnTapBubble != null)
                {                  
                    OnTapBubble(this);
                }
            };

        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            if (collision.gameObject.GetComponent<Bubble>() != null)
            {
                // After touching another bubble, the deflection points along the contact normal at
                // 75% of the current speed, and its weight starts at 0.75.
                _speedAfterCollision = collision.contacts[0].normal * Speed.magnitude * (0.75f);
                _timerAfterCollision = (0.75f);
            }
            // Any collision, with a bubble or not, reverses the horizontal speed.
            Speed.x = -Speed.x;
        }

        public bool IsContainsPoint(Vector3 clickPosition)
        {
            // The screen point is converted through the UI camera and tested against the
            // collider's axis-aligned bounds, so a tap just outside the circle near a bounds
            // corner still counts.
            var worldClickPosition = UICamera.mainCamera.ScreenToWorldPoint(clickPosition);
            return CircleCollider2D.bounds.Contains(worldClickPosition);
        }

        private void Update()
        {
            // Popped or finished bubbles no longer move.
            if (IsPopped || IsEndPosition)
            {
                return;
            }

            var deltaTime = Time.deltaTime;

            if (_timerAfterCollision > 0)
            {
                // The weight is the remaining timer: on the first frame after a hit the velocity
                // is 0.25·Speed + 0.75·deflection, fading linearly to plain Speed as the timer
                // reaches 0.
                _resultSpeed = Speed * (1 - _timerAfterCollision) + _speedAfterCollision * _timerAfterCollision;
            }
            else
            {
                _resultSpeed = Speed; 
            }
            // The timer keeps falling below zero; only its sign is tested.
            _timerAfterCollision -= deltaTime;

            var deltaY = _resultSpeed.y * deltaTime;
            var currentPosition = BubbleLayout.localPosition;
            // The acceleration flips sign at StartPosition.x; with a negative XAcceleration, as
            // BubbleFactory supplies, it points back toward the start from either side.
            var xAcceleration = XAcceleration * (currentPosition.x < StartPosition.x ? -1 : 1); 
            // Horizontal speed is not integrated while the collision blend is active.
            var newXSpeed = Speed.x + (_timerAfterCollision > 0 ? 0: xAcceleration * deltaTime);

            // Displacement is v·dt + a·dt²/2; v 5, a -0.125 and dt 0.02 give 0.1 - 0.000025.
            float deltaX = (float)(_resultSpeed.x * deltaTime + xAcceleration * deltaTime * deltaTime / 2.0); 


            var resultPosition = new Vector3(currentPosition.x + deltaX, currentPosition.y + deltaY);
            Speed.x = newXSpeed;

            // The test uses the lower edge, the centre minus half the height; the step that would
            // cross the line is not applied.
            if (resultPosition.y - (Background.height * 0.5f) > YEndPosition)
            {
                 IsEndPosition = true;
                 // Letter bubbles report reaching the top, while round bubbles only stop.
                 if (OnDestroyBubble != null && IsRoundBubble != true)
                 {
                    OnDestroyBubble(this);
                 }
            }
            else
            {
                BubbleLayout.localPosition = resultPosition;
            }

          
        }

        public void Pop()
        {
            // A repeated Pop is ignored, so the sound and splash play once.
            if (IsPopped)
            {
                return;
            }

            IsPopped = true;
            // Disabling the collider keeps a popping bubble from deflecting the others.
            CircleCollider2D.enabled = false;

            Label.gameObject.SetActive(false);
            Application.AppMediaPlayer.PlaySoundEffect("bubbles/pop", false);
            Background.gameObject.SetActive(false);

            foreach (var splashLayer in SplashLayers)
            {
                splashLayer.gameObject.SetActive(true);
            }

            var frameIndex = 0;

            if (_popAnimation != null)
            {
                Destroy(_popAnimation);
            }

            _popAnimation = gameObject.AddComponent<Assets.FenvilorLib.Unity3D.Timer.DispatcherTimer>();
            _popAnimation.Interval = TimeSpan.FromSeconds(PopFrameDuration);
            _popAnimation.IsLooped = true;
            // Tick 1 shows frame 1 ("bubble_splash_1_i" for layer i), tick 2 shows frame 2, and
            // tick 3 reports destruction and stops; at 0.3 s per frame that is 0.9 s after Pop.
            _popAnimation.Tick += (sender, args) =>
            {
                frameIndex++;
                if (frameIndex >= 3)
                {
                    if (OnDestroyBubble != null)
                    {
                        OnDestroyBubble(this);
                    }

                    _popAnimation.Stop();
                }
                else
                {
                    for(var i = 0; i < SplashLayers.Count; i++)
                    {
                        SplashLayers[i].spriteName = string.Format(_bubbleSplash, frameIndex, i);
                    }
                }
            };
            _popAnimation.Begin();
        }

        public void Error()
        {
            AnimateColor();
        }

        public void AnimateColor()
        {
            // The overlay starts fully transparent black.
            RedWarning.color = Vector4.zero;

            // The value rises 0 to 1 over 0.4 s with a quartic ease-out, then runs back down
            // because of AutoReverse.
            var flashAnimation = new DoubleAnimation()
            {
                Duration = TimeSpan.FromSeconds(0.4),
                From = 0,
                To = 1,
                AutoReverse = true,
                EasingFunction = new Assets.FenvilorLib.Unity3D.Animations.EasingFunction.QuarticEase()
                {
                    EasingMode = Assets.FenvilorLib.Unity3D.Animations.EasingFunction.EasingMode.EaseOut
                }
            };

            flashAnimation.Tick += (value) =>
            {
                var col = RedWarning.color;
                // Only red and alpha follow the value; green and blue stay 0, so the overlay
                // flashes pure red.
                col.r = col.a = (float)value;
                RedWarning.color = col;
            };

            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(flashAnimation);
            storyboard.Begin();
        }
    }
}
