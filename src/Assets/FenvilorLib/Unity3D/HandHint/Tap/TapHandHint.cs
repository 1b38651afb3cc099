using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.HandHint.Tap
{
    /// <summary>
    /// A hand that appears over a target and taps it twice; one play lasts <see cref="PlaySeconds"/>, then
    /// the hand hides. The hand is the hint's own object (a "hand" sprite), shown only while playing.
    /// </summary>
    public class TapHandHint : MonoBehaviour
    {
        #region Fields

        /// <summary>Duration of one play, in seconds.</summary>
        public float PlaySeconds = 2.5f;

        /// <summary>Sprite of the hand.</summary>
        public string HandSprite = "hand";

        private GameObject _targetObject;
        private Vector3 _targetPosition;
        private float _elapsed;
        private bool _isPlaying;
        private Vector3 _baseScale = Vector3.one;

        #endregion

        #region Properties

        /// <summary>The object to tap (its position is taken when the hint plays).</summary>
        public GameObject TargetObject
        {
            set { _targetObject = value; }
        }

        /// <summary>The world position to tap, when there is no target object.</summary>
        public Vector3 TargetPosition
        {
            set
            {
                _targetPosition = value;
                _targetObject = null;
            }
        }

        #endregion

        #region Public methods

        /// <summary>Shows the hand on the target and starts tapping.</summary>
        public void Play()
        {
            if (!_isPlaying)
            {
                _baseScale = transform.localScale;
            }
            _isPlaying = true;
            _elapsed = 0f;
            gameObject.SetActive(true);
            HandHintSprite.Show(gameObject, HandSprite);
            transform.position = _targetObject != null ? _targetObject.transform.position : _targetPosition;
        }

        /// <summary>Hides the hand at once.</summary>
        public void Stop()
        {
            if (_isPlaying)
            {
                transform.localScale = _baseScale;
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
            // Two taps: the hand shrinks a little while pressing, in the second and fourth fifths of the play.
            var phase = (int)(_elapsed / PlaySeconds * 5f);
            transform.localScale = phase == 1 || phase == 3 ? _baseScale * 0.85f : _baseScale;
        }

        #endregion
    }
}
