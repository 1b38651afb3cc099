/*
 * Shows one picture card on the bowling page and flies it away once it is answered. Awake records
 * the layout's starting pose, which MoveToStartPosition restores, and SetValueAndPicture sets the
 * word and its loaded texture. GoAwayAnimation runs a one-second move and spin on a Storyboard
 * added to CardLayout, then deactivates the card and calls back.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using static Assets.FenvilorLib.Unity3D.Application.EntryPointBase;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.Bowling
{
    public class Card : MonoBehaviour
    {
        [SerializeField]
        private UITexture View;
        [SerializeField]
        private UITexture Background;
        [SerializeField]
        public int Depth;

		[SerializeField]
		private GameObject CardLayout;

		/// <summary>
		/// Captured in Awake, replacing any serialized value, and reused by MoveToStartPosition.
		/// </summary>
		[SerializeField]
		private Vector3 NormalPosition;


		[SerializeField]
        private Vector3 NormalRotation;

        private Storyboard _cardAnimation;

		[SerializeField]
		public string Value;

        private Texture2D texture;

        /// <summary>
        /// Reads the layout's pose when the component wakes, so the saved pose is the one placed in
        /// the scene.
        /// </summary>
        private void Awake()
        {
            NormalPosition = CardLayout.transform.localPosition;
            NormalRotation = CardLayout.transform.localEulerAngles;
        }

        public void MoveToStartPosition()
        {
			Transform cardTransform = CardLayout.transform;
            cardTransform.localPosition = NormalPosition;
            cardTransform.localEulerAngles = NormalRotation;
        }

        public void SetValueAndPicture(string value, string texturePath)
        {
			Value = value;
			// The loaded texture is kept in a field and assigned to View.
			texture = ResourcesLoader.Load<Texture2D>(texturePath);
            View.mainTexture = texture;
        }

		public void GoAwayAnimation(Vector2 targetPosition, Action callback)
		{
			Application.AppMediaPlayer.PlaySoundEffect("rhyming_words/rhyming_words_paper_card_CORRECTED2", false);
			// Destroys any earlier flight so two storyboards never drive the same transform.
			if (_cardAnimation != null)
			{
				Destroy(_cardAnimation);
			}

			_cardAnimation = CardLayout.gameObject.AddComponent<Storyboard>();

			Transform cardTransform = CardLayout.transform;
			var position = cardTransform.localPosition;
			TimeSpan duration = TimeSpan.FromSeconds(1);
			var positionAnimation = new Vector2Animation
			{
				AutoReverse = false,
				Duration = duration,
				From = position,
				To = targetPosition
			};
			positionAnimation.Tick += delegate(object newPosition)
			{
				cardTransform.localPosition = (Vector2)newPosition;
			};

			// Spins z from the current angle to 1000 degrees in one second; from 0 that is about
			// 2.8 turns.
			float rotation = cardTransform.localEulerAngles.z;
			var rotationAnimation = new DoubleAnimation
			{
				AutoReverse = false,
				Duration = duration,
				From = rotation,
				To = 1000
			};
			rotationAnimation.Tick += delegate(object angle)
			{
				cardTransform.localEulerAngles = new Vector3(0, 0, (float)angle);
			};

			_cardAnimation.Children.Add(positionAnimation);
			_cardAnimation.Children.Add(rotationAnimation);

			// Deactivates the whole card object before calling back, so MoveToStartPosition alone
			// does not show it again.
			_cardAnimation.Completed += delegate(object sender, EventArgs args)
			{
                this.gameObject.SetActive(false);
				if (callback != null)
				{
					callback();
				}
			};

			_cardAnimation.Begin();
		}

		/// <summary>
		/// Stops the flight but leaves the card's pose where it was; call MoveToStartPosition to
		/// reset it.
		/// </summary>
		public void CancelAnimations()
		{
			if (_cardAnimation != null)
			{
				Destroy(_cardAnimation);
			}
		}

    }
}
