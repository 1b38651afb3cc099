/*
 * Spawns letter bubbles on a self-rescheduling timer while FactoryRun is true. Each tick stops the
 * timer and picks the correct answer with probability correctRateDEBUG out of 10, or else a random
 * incorrect one. It then builds a bubble below the screen with a random position, speed and sway,
 * and restarts the timer with a random delay. New bubbles are announced through OnCreatedBubble
 * and carry the factory's destroy and tap callbacks. The Set* slider handlers read
 * UIProgressBar.current to retune rate, speed, correct chance and size at run time.
 * CreateRoundBubble builds a single centred bubble outside the timer.
 */
using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.ResourcesHelpers;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using Phonics.Scripts.Paravozic;
using UnityEngine;
using Timer = Assets.FenvilorLib.Unity3D.Timer.DispatcherTimer;

namespace phonics.Scripts.Pages.PopLetterBubbles
{
    public class BubbleFactory : MonoBehaviour
    {

        public int ColorIndex;

        public GameObject BubblesLayout;
        public GameObject BubblePrefab;
        public Scaler GameLayout;

        public bool FactoryRun;

        public string CorrectAnswer;
        public List<string> IncorrectAnswers;

        private Timer _factoryTimer;
        private long _bubbleIndex;

        public Action<Bubble> OnCreatedBubble;
        public Action<Bubble> OnDestroyBubble;
        public Action<Bubble> OnTapBubble;

        private readonly List<string> _bubbleSplashSprites = new List<string>();

        public int MaxAmplitude = 200;

        public int MinAmplitude = 50;

        public int MaxXSpeed = 8;
        public int MinXSpeed = 3;

        public int MaxYSpeed = 18;
        public int MinYSpeed = 14;

        public int MinTimeCretaBubble = 800;
        public int MaxTimeCretaBubble = 1200;

        public float MarginLeftRight = 0.1f;

        public int BubbleTypeMaxIndex = 3;

        private readonly System.Random _random = new System.Random();

        //debug values
        public float _scaleCoeff;
        public UILabel Rate;
        public UILabel Speed;
        public UILabel Correct;
        public int correctRateDEBUG;
        public UILabel Size;
        public float BubbleSize;

        public UIButtonLockable ShowSlidersButton;
        /// <summary>
        /// Static, so the toggle state is shared by all factories and kept for the rest of the run.
        /// </summary>
        static bool ShowSliders = false;

        public void SetRate()
        {
            // Slider 1 gives 100–200 ms between bubbles; slider 0 gives 1600–1700 ms.
            MinTimeCretaBubble = 100 + (int) ((1.0f - UIProgressBar.current.value) * 1500f);
            MaxTimeCretaBubble = MinTimeCretaBubble + 100;
            Rate.text = Mathf.Round(UIProgressBar.current.value * 100).ToString();
        }

        public void SetSpeed()
        {
            // Slider 0 gives vertical speeds of 170–220 and slider 1 gives 570–620, replacing the
            // 14–18 defaults.
            MinYSpeed = 170 + (int) (UIProgressBar.current.value * 400f);
            MaxYSpeed = MinYSpeed + 50;
            Speed.text = Mathf.Round(UIProgressBar.current.value * 100).ToString();
        }

        public void SetCorrectRate()
        {
            // The value is truncated to 0–10: 0.35 gives 3, a 30% chance of the correct answer; 1
            // gives 10, and then every bubble is correct.
            correctRateDEBUG = (int) (UIProgressBar.current.value * 10);
            Correct.text = Mathf.Round(UIProgressBar.current.value * 100).ToString();
        }

        public void SetBubbleSize()
        {
            Size.text = Mathf.Round(UIProgressBar.current.value * 100).ToString();
            // Slider 0 to 1 maps to a bubble scale of 0.9 to 1.9, applied in CreateBubblePrefab.
            BubbleSize = 0.9f + UIProgressBar.current.value;
        }
        //debug

        public void ShowMoreSliders(){
            // Only the Correct, Speed and Rate slider groups are toggled; the Size group stays
            // visible.
            ShowSliders = !ShowSliders;

            Correct.transform.parent.gameObject.SetActive(ShowSliders);
            Speed.transform.parent.gameObject.SetActive(ShowSliders);
            Rate.transform.parent.gameObject.SetActive(ShowSliders);
            
        }

        private void Start ()
		{
            ShowSlidersButton.Click += (sender, args) => 
            {
                ShowMoreSliders();
            };

            _bubbleIndex = 0;
            for (var i = 1; i <= 3; i++)
            {
                // Fills the list with "bubble_splash_1" to "bubble_splash_3".
                _bubbleSplashSprites.Add("bubble_splash_" + i);
            }
        }

	    /// <summary>
	    /// Run also stores the layout scale, which CreateBubble uses to convert screen pixels to
	    /// layout units, so Run must come before any letter bubble is created.
	    /// </summary>
	    public void Run()
	    {
            //debug
	        _scaleCoeff = GameLayout.transform.localScale.x;

            // A running factory is not restarted; the first bubble appears 400 ms after Run.
            if (!FactoryRun)
            {
                FactoryRun = true;

                if (_factoryTimer != null)
                {
                    Destroy(_factoryTimer);
                }

                _factoryTimer = gameObject.AddComponent<Timer>();
                _factoryTimer.Interval = TimeSpan.FromMilliseconds(400);
                _factoryTimer.Tick += OnFactoryTimerOnTick;
                _factoryTimer.IsLooped = true;
                _factoryTimer.Begin();
            }
	    }

        public void Stop()
        {
            FactoryRun = false;
            if (_factoryTimer != null)
            {
                _factoryTimer.Stop();
            }
        }

        void OnFactoryTimerOnTick (object sender, EventArgs args)
	    {
	        // The timer is stopped on every tick so a new random interval can be set before it
	        // begins again; after Stop, the tick returns and the timer stays stopped.
	        _factoryTimer.Stop();
	        if (!FactoryRun)
	        {
	            return;
	        }

            var bubbleString = String.Empty;

		    if (_random.Next(10) < correctRateDEBUG)
			{
			    bubbleString = CorrectAnswer;
			}
			else 
		    {
			    // Working on a copy leaves IncorrectAnswers untouched; Remove drops only the first
			    // match, and the copy must still hold at least one entry.
			    var answerList = new List<string>(IncorrectAnswers);
			    if (answerList.Contains(CorrectAnswer))
			    {
				    answerList.Remove(CorrectAnswer);
			    }
				bubbleString = answerList[_random.Next(answerList.Count)]; 
		    }
		    CreateBubble(bubbleString);

		    // Next's bound is exclusive, so the defaults give 800–1199 ms; Max must not be below
		    // Min.
		    var deltaTimeCreateBubble = MinTimeCretaBubble + _random.Next(MaxTimeCretaBubble - MinTimeCretaBubble);
		    _factoryTimer.Interval = TimeSpan.FromMilliseconds(deltaTimeCreateBubble);
		    _factoryTimer.Begin();
        }

        private Bubble CreateBubble(string letterOrDigit)
        {
            _bubbleIndex++;
            var bubble = CreateBubblePrefab("Bubble" + _bubbleIndex);

            //debug
            int screenWidth = (int) (Screen.width / _scaleCoeff);
            // Screen size in layout units: 1920 px at scale 1.5 gives 1280.
            int screenHeight = (int) (Screen.height / _scaleCoeff);


            // Sway amplitude of 50–199 with the defaults.
            var amplitude = MinAmplitude + _random.Next(MaxAmplitude - MinAmplitude);
            // The range of x keeps margin, sway and half the bubble inside the screen: width 1280,
            // margin 0.1, amplitude 100 and bubble 200 give x from -312 up to 312.
            var startPositionX = screenWidth * MarginLeftRight + amplitude + bubble.Background.width * 0.5f - screenWidth * 0.5f + (float)_random.NextDouble() * (screenWidth * (1 - MarginLeftRight * 2) - 2 * amplitude - bubble.Background.width);
            // Starts one bubble width below the bottom edge, so it enters from out of view.
            var startPositionY = -screenHeight * 0.5f - bubble.Background.width;
            var startPosition = new Vector2(startPositionX, startPositionY);

            bubble.BubbleLayout.localPosition = startPosition;

            var xSpeed = MinXSpeed + _random.Next(MaxXSpeed - MinXSpeed);
            // Horizontal speed is 3–7 with the defaults, with an even chance of either direction.
            xSpeed *= _random.Next(2) < 1 ? 1 : -1;

            var speed = new Vector2(xSpeed, MinYSpeed + _random.Next(MaxYSpeed - MinYSpeed));

            // Always negative, since v² is positive; braking at v²/(2A) stops a speed v after
            // exactly A units, so v 5 and A 100 give -0.125 and the bubble sways about 100 units
            // from its start.
            var xAcceleration = -(xSpeed * xSpeed) / (2f * amplitude);

            // Type index is 0 to BubbleTypeMaxIndex inclusive.
            var typeIndex = _random.Next(BubbleTypeMaxIndex + 1);

            bubble.Init(letterOrDigit, typeIndex, ColorIndex, speed, xAcceleration, startPosition, OnDestroyBubble, OnTapBubble);
            
            // Not null-checked, so OnCreatedBubble must be assigned before Run.
            OnCreatedBubble(bubble);
            return bubble;
        }

		/// <summary>
		/// Stores the layout scale itself so it works without Run; the bubble rises straight up
		/// from x = 0, starts 0.6 screen heights below centre, and is returned to the caller
		/// without going through OnCreatedBubble.
		/// </summary>
		public Bubble CreateRoundBubble(Action<Bubble> onTapBubble)
		{
			//debug
			_scaleCoeff = GameLayout.transform.localScale.x;

			var bubble = CreateBubblePrefab("Bubble round!"); 

			var speed = new Vector2(0, MinYSpeed);
			
			int screenHeight = (int) (Screen.height / _scaleCoeff);
			
			var startPositionY = -screenHeight * 0.6f - bubble.Background.width;
			var startPosition = new Vector2(0, startPositionY);

			bubble.BubbleLayout.localPosition = startPosition;

			var typeIndex = _random.Next(BubbleTypeMaxIndex + 1);

			bubble.Init(ColorIndex, typeIndex, speed, startPosition, onTapBubble);
			
			return bubble;
		}

        private Bubble CreateBubblePrefab(string bubbleName){
            var bubbleObject = Instantiate(BubblePrefab);
            bubbleObject.name = bubbleName;
            bubbleObject.transform.parent = BubblesLayout.transform;
            bubbleObject.transform.localScale = Vector3.one;
            // The final scale is BubbleSize on every axis; slider 0.5 gives 1.4.
            bubbleObject.transform.localScale = BubbleSize * Vector3.one;

            return bubbleObject.GetComponent<Bubble>();
        }
    }
}
