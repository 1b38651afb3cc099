using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.HandHint.Swipe
{
    /// <summary>
    /// A hand that presses where the hint object stands, swipes <see cref="SwipeDistance"/> to the left and
    /// lifts; one play lasts <see cref="PlaySeconds"/>. The hand is the hint's own object, shown only while
    /// it plays.
    /// </summary>
    public class SwipeHandHint : MonoBehaviour
    {
        #region Fields

        /// <summary>Duration of one play, in seconds: a press of a third, the swipe, a hold of a sixth.</summary>
        public float PlaySeconds = 2f;

        /// <summary>Length of the swipe, in the hand's local units.</summary>
        public float SwipeDistance = 200f;

        /// <summary>Sprite of the hand.</summary>
        public string HandSprite = "hand";

        private Vector3 _startPosition;
        private float _elapsed;
        private bool _isPlaying;

        #endregion

        #region Public methods

        /// <summary>Shows the hand and starts the swipe.</summary>
        public void Play()
        {
            if (!_isPlaying)
            {
                _startPosition = transform.localPosition;
            }
            _isPlaying = true;
            _elapsed = 0f;
            gameObject.SetActive(true);
            HandHintSprite.Show(gameObject, HandSprite);
        }

        /// <summary>Hides the hand at once.</summary>
        public void Stop()
        {
            if (_isPlaying)
            {
                transform.localPosition = _startPosition;
            }
            _isPlaying = false;
            gameObject.SetActive(false);
        }

        #endregion

        #region MonoBehaviour

        private void Update()
        {
            if (!_isPlaying)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            if (_elapsed >= PlaySeconds)
            {
                Stop();
                return;
            }
            var swipeStart = PlaySeconds / 3f;
            var swipeLength = PlaySeconds / 2f;
            var progress = (_elapsed - swipeStart) / swipeLength;
            progress = progress < 0f ? 0f : (progress > 1f ? 1f : progress);
            transform.localPosition = _startPosition - new Vector3(SwipeDistance * progress, 0f, 0f);
        }

        #endregion
    }
}
