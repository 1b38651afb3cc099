using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.HandHint.Drag
{
    /// <summary>
    /// A hand that presses at one point, drags to another over the given duration (carrying the given
    /// transform along), then releases: <see cref="Unpressed"/> and then <see cref="Stopped"/> are raised.
    /// Stopping it early raises only <see cref="Stopped"/>. The hand is the hint's own object, shown only
    /// while it plays.
    /// </summary>
    public class DragHandHint : MonoBehaviour
    {
        #region Fields

        /// <summary>Sprite of the hand.</summary>
        public string HandSprite = "hand";

        /// <summary>Raised when the hint ends, by itself or by <see cref="Stop"/>.</summary>
        public Action Stopped;

        /// <summary>Raised when the hand releases at the end of the drag.</summary>
        public Action Unpressed;

        private Vector3 _from;
        private Vector3 _to;
        private float _duration;
        private Transform _dragged;
        private bool _isLocal;
        private float _elapsed;

        #endregion

        #region Properties

        /// <summary>Whether the hand is dragging.</summary>
        public bool IsAnimating { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets up the drag: from and to are world positions, or positions local to the hand's parent when
        /// isLocal is set; dragged (may be null) moves with the hand.
        /// </summary>
        public void Init(Vector3 from, Vector3 to, TimeSpan duration, Transform dragged = null, bool isLocal = false)
        {
            _from = from;
            _to = to;
            _duration = (float)duration.TotalSeconds;
            _dragged = dragged;
            _isLocal = isLocal;
        }

        /// <summary>Shows the hand at the start point and starts the drag.</summary>
        public void Play()
        {
            IsAnimating = true;
            _elapsed = 0f;
            gameObject.SetActive(true);
            HandHintSprite.Show(gameObject, HandSprite);
            MoveTo(0f);
        }

        /// <summary>Hides the hand at once; raises <see cref="Stopped"/> if it was dragging.</summary>
        public void Stop()
        {
            var wasAnimating = IsAnimating;
            IsAnimating = false;
            gameObject.SetActive(false);
            if (wasAnimating && Stopped != null)
            {
                Stopped();
            }
        }

        #endregion

        #region MonoBehaviour

        private void Update()
        {
            if (!IsAnimating)
            {
                return;
            }
            _elapsed += Time.deltaTime;
            var progress = _duration > 0f ? Math.Min(1f, _elapsed / _duration) : 1f;
            MoveTo(progress);
            if (progress < 1f)
            {
                return;
            }
            IsAnimating = false;
            gameObject.SetActive(false);
            if (Unpressed != null)
            {
                Unpressed();
            }
            if (Stopped != null)
            {
                Stopped();
            }
        }

        #endregion

        #region Private methods

        private void MoveTo(float progress)
        {
            var point = _from + (_to - _from) * progress;
            if (_isLocal)
            {
                transform.localPosition = point;
            }
            else
            {
                transform.position = point;
            }
            if (_dragged != null)
            {
                var position = transform.position;
                _dragged.position = new Vector3(position.x, position.y, _dragged.position.z);
            }
        }

        #endregion
    }
}
