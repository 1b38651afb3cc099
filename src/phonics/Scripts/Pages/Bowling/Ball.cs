/*
 * Drives one bowling ball on screen: AnimateTo rolls it toward a BallTargetPosition with eased
 * position and scale, drops it out of sight near the end, and cycles its design sprites on a
 * looping timer. The move Storyboard and the frame DispatcherTimer are components added to the
 * ball's GameObject, and the previous one of each is destroyed before a new one is added. Sprite
 * layering comes from SetDepth, which stacks the four sprites above a base depth, and the
 * _isUnderground flag makes the switch below other widgets happen once per roll. ToStart and
 * SetColor return the ball to its resting state between rolls, and the Completed handler hands
 * control back through the caller's callback.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using EasingFunction = Assets.FenvilorLib.Unity3D.Animations.EasingFunction;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.UI;
using UnityEngine;
using Application = phonics.Scripts.Application;

namespace phonics.Scripts.Pages.Bowling
{
    public class Ball : MonoBehaviour
    {
        public GameObject RootLayout;
        public UISprite ColoredLayout;
        public UISprite Shadow;
        public UISprite Design;
        public UISprite Lightning;
        public Color32 Color;
        /// <summary>
        /// Base sorting depth; SetDepth places the four sprites at Depth+1 through Depth+4 whenever
        /// the ball is at rest.
        /// </summary>
        public int Depth = 1;
        /// <summary>
        /// Milliseconds per design frame; AnimateTo passes it to TimeSpan.FromMilliseconds.
        /// </summary>
        public float SpriteAnimationFrameDuration = 200;
        /// <summary>
        /// Frame cycle; on each timer tick CurrentFrameIndex wraps from above MaxFrameIndex back to
        /// MinFrameIndex.
        /// </summary>
        public int CurrentFrameIndex = 1;
        public int MaxFrameIndex = 8;
        public int MinFrameIndex = 1;
        /// <summary>
        /// Final scale reached at the end of a roll, starting from 1.
        /// </summary>
        public float ScaleCoeff;
        private Storyboard _moveAnimation;
        private DispatcherTimer _spriteAnimation;
        public bool IsAnimated;
        public Vector2 StartPosition;
        /// <summary>
        /// True once the drop animation has ticked in the current roll; cleared by ToStart and
        /// SetColor.
        /// </summary>
        private bool _isUnderground;

        public float RadiusInScreenCoords
        {
            get
            {
				// Half the screen-space vertical distance between the first two world corners of
				// ColoredLayout, so it follows the ball's current scale and position.
				return Math.Abs(UICamera.mainCamera.WorldToScreenPoint(ColoredLayout.worldCorners[0]).y - UICamera.mainCamera.WorldToScreenPoint(ColoredLayout.worldCorners[1]).y) * 0.5f;
            }
        }

        /// <summary>
        /// Resets between rolls: destroys running animations, then restores position, unit scale
        /// and the first design frame. Depth is not reapplied here; the Completed handler of
        /// AnimateTo or SetColor does that.
        /// </summary>
        public void ToStart()
        {
            CancelAllAnimations();

            transform.localPosition = StartPosition;
            transform.localScale = Vector2.one;
            CurrentFrameIndex = 1;
            RefreshDesign();
            _isUnderground = false;
            IsAnimated = false;
        }

        /// <summary>
        /// Destroys the Storyboard and DispatcherTimer components; the null checks only skip the
        /// calls when nothing was ever added.
        /// </summary>
        private void CancelAllAnimations()
        {
            if (_moveAnimation != null)
            {
                Destroy(_moveAnimation);
            }
            if (_spriteAnimation != null)
            {
                Destroy(_spriteAnimation);
            }
        }

        /// <summary>
        /// Also clears the underground flag and reapplies the base depth, so a recolored ball is
        /// drawn with its resting layering.
        /// </summary>
        public void SetColor(Color32 color)
        {
            ColoredLayout.color = color;
            Color = color;
            _isUnderground = false;
            SetDepth(Depth);
        }

        public void AnimateTo(BallTargetPosition target, float timeFactor, Action callback)
        {
            // Only the Design sprite is turned to the target's angle, and this happens before the
            // roll starts.
            Vector3 designAngles = Design.transform.localEulerAngles;
            designAngles.z = target.BallAngle;
            Design.transform.localEulerAngles = designAngles;

            // Destroys the previous Storyboard so its Tick handlers stop driving RootLayout.
            if (_moveAnimation != null)
            {
                Destroy(_moveAnimation);
            }

            _moveAnimation = gameObject.AddComponent<Storyboard>();

            Transform ballTransform = RootLayout.transform;
            // Roll time is 3 s times timeFactor, clamped to 1.5–3.5 s: a timeFactor of 0.4 gives
            // 1.2 s, raised to 1.5 s; 1 gives 3 s; 2 gives 6 s, capped at 3.5 s.
            TimeSpan duration = TimeSpan.FromSeconds(3 * timeFactor);
            TimeSpan minDuration = TimeSpan.FromSeconds(1.5);
            TimeSpan maxDuration = TimeSpan.FromSeconds(3.5);

            if (duration < minDuration)
            {
                duration = minDuration;
            }
            else if (duration > maxDuration)
            {
                duration = maxDuration;
            }

	        Debug.Log("duration = " + duration.TotalSeconds);

            // Position and scale share the clamped duration and the quadratic ease-out, so the
            // ball slows and shrinks together as it nears the target.
            var moveAnimation = new Vector2Animation
            {
                From = ballTransform.localPosition,
                To = target.transform.localPosition,
                Duration = duration,
                EasingFunction = new EasingFunction.QuadraticEase
                {
                    EasingMode = EasingFunction.EasingMode.EaseOut
                }
            };
            moveAnimation.Tick += delegate(object position)
            {
                ballTransform.localPosition = (Vector2)position;
            };

            var scaleAnimation = new DoubleAnimation
            {
                From = 1,
                To = ScaleCoeff,
                Duration = duration,
                EasingFunction = new EasingFunction.QuadraticEase
                {
                    EasingMode = EasingFunction.EasingMode.EaseOut
                }
            };
            scaleAnimation.Tick += delegate(object scale)
            {
                ballTransform.localScale = Vector2.one * (float)scale;
            };

            // Lowers y by 120 units below the target's y over 500 ms; its BeginTime is the negated
            // roll duration.
            var distanceAnimation = new DoubleAnimation
            {
                From = target.transform.localPosition.y,
                To = target.transform.localPosition.y - 120,
                Duration = TimeSpan.FromMilliseconds(500),
                BeginTime = -duration
            };
            distanceAnimation.Tick += delegate(object y)
            {
                // First tick only: drops the sprites to depths -9 through -6 so the ball draws
                // beneath other widgets, and plays the catch sound once.
                if (!_isUnderground)
                {
                    _isUnderground = true;
                    SetDepth(-10);
                    phonics.Scripts.Application.AppMediaPlayer.PlaySoundEffect("rhyming_words/rhyming_words_ball_catch", false);
                }
                // Only y is overwritten, keeping the x set by the move animation.
                Vector3 position = ballTransform.localPosition;
                position.y = (float)y;
                ballTransform.localPosition = position;
            };

            _moveAnimation.Children.Add(scaleAnimation);
            _moveAnimation.Children.Add(moveAnimation);
            _moveAnimation.Children.Add(distanceAnimation);

	        // When the roll finishes, the frame timer stops and the callback runs before
	        // IsAnimated is cleared and the base depth restored, so the callback still sees
	        // IsAnimated true and the lowered depth.
	        _moveAnimation.Completed += delegate(object sender, EventArgs args)
	        {
		        if (_spriteAnimation != null)
		        {
		            _spriteAnimation.Stop();
		        }
                if (callback != null)
		        {
		            callback();
		        }

		        IsAnimated = false;
                SetDepth(Depth);
	        };

	        if (_spriteAnimation != null)
			{
				Destroy(_spriteAnimation);
			}

			// Looping timer that advances the design frame every SpriteAnimationFrameDuration
			// milliseconds while the ball rolls.
			_spriteAnimation = gameObject.AddComponent<DispatcherTimer>();
			_spriteAnimation.Interval = TimeSpan.FromMilliseconds(SpriteAnimationFrameDuration);
			_spriteAnimation.IsLooped = true;
			_spriteAnimation.Tick += delegate
			{
				// With Min 1 and Max 8, frame 8 becomes 9, exceeds Max and wraps to 1.
				CurrentFrameIndex++;
				if (CurrentFrameIndex > MaxFrameIndex)
				{
					CurrentFrameIndex = MinFrameIndex;
				}
				RefreshDesign();
            };

            // Both start only after all handlers are attached; IsAnimated is set after they start.
            _moveAnimation.Begin();
			_spriteAnimation.Begin();

			IsAnimated = true;

            phonics.Scripts.Application.AppMediaPlayer.PlaySoundEffect("rhyming_words/rhyming_words_ball_rolling", false);
        }

        /// <summary>
        /// Stacks Shadow, ColoredLayout, Design and Lightning at depth+1 through depth+4; with
        /// Depth 1 that is 2, 3, 4 and 5. CreatePanel is called after each change.
        /// </summary>
        private void SetDepth(int depth)
        {
            Shadow.depth = depth + 1;
            Shadow.CreatePanel();
            ColoredLayout.depth = depth + 2;
            ColoredLayout.CreatePanel();
            Design.depth = depth + 3;
            Design.CreatePanel();
            Lightning.depth = depth + 4;
            Lightning.CreatePanel();
        }

		private void RefreshDesign()
		{
			// Frame 3 selects the sprite named Design_3.
			Design.spriteName = "Design_" + CurrentFrameIndex;
		}
	}
}
