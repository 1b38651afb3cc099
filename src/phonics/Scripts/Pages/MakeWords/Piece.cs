using System;
using Assets.FenvilorLib.Unity3D.Animations;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.MakeWords
{
    /// <summary>
    /// A coloured puzzle piece carrying one letter of the word. It flies in to its start place,
    /// is dragged by the page, and snaps into its own slot (its place) when brought near it.
    /// Touching it says its letter unless that is switched off.
    /// </summary>
    public class Piece : MonoBehaviour
    {
        #region Fields
        [SerializeField]
        private UISprite View;
        [SerializeField]
        private UILabel LetterLabel;

        /// <summary>
        /// Sprite of the piece shape by type, e.g. type 7 gives "piece_7".
        /// </summary>
        public string SpriteNameFormat = "piece_{0}";
        /// <summary>
        /// Sprite of the slot outline by type, e.g. type 7 gives "place_7".
        /// </summary>
        public string PlaceSpriteNameFormat = "place_{0}";
        /// <summary>
        /// Distance, in layout units, within which a point counts as near the piece.
        /// </summary>
        public float NearDistance = 100f;
        public float ArriveDurationSeconds = 0.75f;
        public float SnapDurationSeconds = 0.25f;
        public float EnlargeDurationSeconds = 0.25f;
        public float EnlargeScale = 1.3f;

        private int _type;
        private char _letter;
        private Vector3 _startPosition;
        private bool _isVoiceOnTouch;
        private Storyboard _moveAnimation;
        private Storyboard _enlargeAnimation;
        #endregion

        #region Properties
        /// <summary>
        /// Set once the piece starts snapping into its slot; it cannot be picked up afterwards.
        /// </summary>
        public bool IsSnapped { get; private set; }

        /// <summary>
        /// Set once the piece has flown in to its start place; it can be picked up from then.
        /// </summary>
        public bool IsArrived { get; private set; }

        /// <summary>
        /// The drawing depth of the piece; its letter is drawn just above it.
        /// </summary>
        public int BaseDepth { get; private set; }

        /// <summary>
        /// Position of the piece's slot, in the same layout units as its local position.
        /// </summary>
        public Vector2 TargetPosition { get; private set; }
        #endregion

        #region Setup
        /// <summary>
        /// Gives the piece its shape, colour and letter, and puts it below the screen under its
        /// start place (a world position), from where AnimateToPlace flies it in.
        /// </summary>
        public void Init(int type, Color color, char letter, int baseDepth, Vector3 startPosition)
        {
            _type = type;
            _letter = letter;
            _startPosition = startPosition;
            View.spriteName = string.Format(SpriteNameFormat, type);
            View.color = color;
            LetterLabel.text = letter.ToString();
            SetDepth(baseDepth);
            IsSnapped = false;
            IsArrived = false;
            _isVoiceOnTouch = true;
            transform.position = GetOffScreenPosition();
        }

        /// <summary>
        /// Adds the piece's slot outline to the places layout at the given position, which becomes
        /// the piece's target.
        /// </summary>
        public void AddPlace(GameObject placesLayout, Vector2 position)
        {
            var place = NGUITools.AddSprite(placesLayout, View.atlas, string.Format(PlaceSpriteNameFormat, _type));
            place.name = "Place" + _letter;
            place.depth = 1;
            place.transform.localPosition = position;
            TargetPosition = position;
        }

        /// <summary>
        /// Sets BaseDepth and draws the piece at it, its letter just above.
        /// </summary>
        public void SetDepth(int depth)
        {
            BaseDepth = depth;
            View.depth = depth;
            LetterLabel.depth = depth + 1;
        }
        #endregion

        #region Moving
        /// <summary>
        /// Flies the piece from below the screen to its start place after the delay; it can be
        /// picked up once it has arrived.
        /// </summary>
        public void AnimateToPlace(TimeSpan delay)
        {
            IsArrived = false;
            var animation = new Vector3Animation
            {
                From = GetOffScreenPosition(),
                To = _startPosition,
                Duration = TimeSpan.FromSeconds(ArriveDurationSeconds),
                BeginTime = -delay
            };
            animation.Tick += value => transform.position = (Vector3)value;
            Animate(animation, () => IsArrived = true);
        }

        /// <summary>
        /// Places the piece at a layout position, kept inside the screen.
        /// </summary>
        public void MoveTo(Vector2 position, float scaleCoeff)
        {
            var halfWidth = Screen.width * 0.5f / scaleCoeff;
            var halfHeight = Screen.height * 0.5f / scaleCoeff;
            transform.localPosition = new Vector3(
                Mathf.Clamp(position.x, -halfWidth, halfWidth),
                Mathf.Clamp(position.y, -halfHeight, halfHeight),
                0f);
        }

        /// <summary>
        /// Whether a layout position is within NearDistance of the piece.
        /// </summary>
        public bool IsNearly(Vector2 position)
        {
            return Vector2.Distance(transform.localPosition, position) < NearDistance;
        }

        /// <summary>
        /// Marks the piece snapped at once and slides it into its slot; onSnapped gets the piece
        /// when it is in place.
        /// </summary>
        public void SnapOnTargetPosition(Action<Piece> onSnapped)
        {
            IsSnapped = true;
            var animation = new Vector3Animation
            {
                From = transform.localPosition,
                To = TargetPosition,
                Duration = TimeSpan.FromSeconds(SnapDurationSeconds)
            };
            animation.Tick += value => transform.localPosition = (Vector3)value;
            Animate(animation, () =>
            {
                if (onSnapped != null)
                {
                    onSnapped(this);
                }
            });
        }

        /// <summary>
        /// After the delay, the piece grows a little and shrinks back, as its letter is said.
        /// </summary>
        public void AnimateEnlarge(int delayMs)
        {
            if (_enlargeAnimation != null)
            {
                Destroy(_enlargeAnimation);
            }
            _enlargeAnimation = gameObject.AddComponent<Storyboard>();
            var animation = new DoubleAnimation
            {
                From = 1f,
                To = EnlargeScale,
                Duration = TimeSpan.FromSeconds(EnlargeDurationSeconds),
                AutoReverse = true,
                BeginTime = -TimeSpan.FromMilliseconds(delayMs)
            };
            animation.Tick += value => transform.localScale = Vector3.one * (float)value;
            _enlargeAnimation.Children.Add(animation);
            _enlargeAnimation.Begin();
        }
        #endregion

        #region Voice
        /// <summary>
        /// Touching the piece stays silent (while scripted voices play).
        /// </summary>
        public void DisableVoiceOnTouch()
        {
            _isVoiceOnTouch = false;
        }

        /// <summary>
        /// Touching the piece says its letter again.
        /// </summary>
        public void EnableVoiceOnTouch()
        {
            _isVoiceOnTouch = true;
        }

        /// <summary>
        /// NGUI press message: a touch says the piece's letter.
        /// </summary>
        private void OnPress(bool isDown)
        {
            if (isDown && _isVoiceOnTouch)
            {
                Application.AppMediaPlayer.PlaySound(SoundName.LetterSoundPrefix + _letter, null, true);
            }
        }
        #endregion

        #region Private
        private Vector3 GetOffScreenPosition()
        {
            // Two world units down is one screen height below the start place.
            return _startPosition - new Vector3(0f, 2f, 0f);
        }

        private void Animate(AnimationTimeline animation, Action onCompleted)
        {
            if (_moveAnimation != null)
            {
                Destroy(_moveAnimation);
            }
            _moveAnimation = gameObject.AddComponent<Storyboard>();
            _moveAnimation.Children.Add(animation);
            _moveAnimation.Completed += (sender, args) => onCompleted();
            _moveAnimation.Begin();
        }
        #endregion
    }
}
