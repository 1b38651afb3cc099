using System;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Timer
{
    /// <summary>
    /// A countdown component that raises <see cref="Tick"/> after <see cref="Interval"/> of scaled game time,
    /// once or repeatedly. Tick is raised only from Update, never from <see cref="Begin"/>, and a destroyed
    /// or stopped timer raises nothing.
    /// </summary>
    public class DispatcherTimer : MonoBehaviour
    {
        #region Fields

        /// <summary>Tolerance for float time accumulation, in seconds.</summary>
        private const double TimeEpsilon = 1e-6;

        private double _elapsedSeconds;
        private TimeSpan _runningInterval;
        private int _generation;
        private bool _isDestroyed;

        #endregion

        #region Properties

        /// <summary>
        /// Time between Begin and the tick (and between ticks when looped). A new value applies from the next
        /// Begin, or from the next round of a looped timer.
        /// </summary>
        public TimeSpan Interval { get; set; }

        /// <summary>Whether the timer starts over after each tick. False by default (one-shot).</summary>
        public bool IsLooped { get; set; }

        /// <summary>Whether the component destroys itself when disabled. False by default.</summary>
        public bool DestroyOnDisable { get; set; }

        /// <summary>Whether the timer stops when the component is disabled. False by default.</summary>
        public bool StopOnDisable { get; set; }

        /// <summary>Whether the timer is counting down. False after Stop and after a one-shot tick.</summary>
        public bool IsEnabled { get; private set; }

        #endregion

        #region Events

        /// <summary>Raised from Update when the interval has passed. The sender is this timer.</summary>
        public event EventHandler Tick;

        #endregion

        #region Public methods

        /// <summary>
        /// (Re)starts the countdown from the current <see cref="Interval"/>. The tick comes from a later Update.
        /// </summary>
        public void Begin()
        {
            _generation++;
            _elapsedSeconds = 0;
            _runningInterval = Interval;
            IsEnabled = true;
        }

        /// <summary>Stops the countdown; no tick is raised until the next Begin.</summary>
        public void Stop()
        {
            _generation++;
            IsEnabled = false;
        }

        #endregion

        #region Unity messages

        private void Update()
        {
            if (!IsEnabled || _isDestroyed)
                return;

            _elapsedSeconds += Time.deltaTime;
            double intervalSeconds = Math.Max(0, _runningInterval.TotalSeconds);
            if (_elapsedSeconds + TimeEpsilon < intervalSeconds)
                return;

            // The state for the next round is set before the tick, so Begin/Stop inside the handler win.
            int generation = _generation;
            if (IsLooped)
            {
                _elapsedSeconds -= intervalSeconds;
                if (_elapsedSeconds + TimeEpsilon >= intervalSeconds)
                    _elapsedSeconds = 0;
            }
            else
            {
                IsEnabled = false;
            }

            var handler = Tick;
            if (handler != null)
                handler(this, EventArgs.Empty);

            if (generation != _generation || !IsEnabled)
                return;

            if (!IsLooped)
                IsEnabled = false;      // looping was switched off inside the handler
            else
                _runningInterval = Interval;    // a new Interval set inside the handler applies to the next round
        }

        private void OnDisable()
        {
            if (StopOnDisable)
                Stop();

            if (DestroyOnDisable && !_isDestroyed)
            {
                Stop();
                _isDestroyed = true;
                Destroy(this);
            }
        }

        private void OnDestroy()
        {
            _isDestroyed = true;
            IsEnabled = false;
        }

        #endregion
    }
}
