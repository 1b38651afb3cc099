/*
 * Repeats a hint on a timer a fixed number of times. The constructor attaches a DispatcherTimer to
 * the given GameObject. Start or StartWithFirstInterval resets the count and arms the timer with
 * the first delay; each later tick calls the supplied function and waits the regular interval plus
 * the TimeSpan it returns.
 */
using System;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;

namespace phonics.Scripts
{
    public class RepeatHint
    {
        private TimeSpan _firstInterval;
        private TimeSpan _regularInterval;
        private Func<TimeSpan> _actionWithLength;

        private DispatcherTimer _dt;

        private readonly int _maxRepeatCount;
        private int _currentRepeatCount;

        public RepeatHint(GameObject parentGo, TimeSpan firstInterval, TimeSpan regularInterval, int hintNumber, Func<TimeSpan> timerAction)
        {
            _firstInterval = firstInterval;
            _regularInterval = regularInterval;
            _maxRepeatCount = hintNumber;

            _actionWithLength = timerAction;

            _dt = parentGo.AddComponent<DispatcherTimer>();
            _dt.Interval = firstInterval;
            _dt.DestroyOnDisable = false;
            _dt.StopOnDisable = true;
            // Example: first interval 5 s, regular 10 s, hintNumber 2, and an action returning 3
            // s. Ticks at 5 s and 18 s run the action and set a 13 s interval. The tick at 31 s
            // gives count 3 > 2 and stops, so the action runs hintNumber times, and never when
            // hintNumber is 0.
            _dt.Tick += (sender, args) =>
            {
                _currentRepeatCount++;
                if (_currentRepeatCount > _maxRepeatCount)
                {
                    _dt.Stop();
                    _dt.IsLooped = false;
                    IsTimerRunning = false;

                    return;
                }

                _dt.Interval = _regularInterval + _actionWithLength();

                // Stop then Begin restarts the countdown so the new interval applies from now.
                _dt.Stop();
                _dt.Begin();
                _dt.IsLooped = true;
            };

            IsTimerRunning = false;

        }

        public bool IsTimerRunning { get; private set; }

        public void Start()
        {
            StartWithFirstInterval(_firstInterval);
        }

        public void StartWithFirstInterval(TimeSpan firstInterval)
        {
            _dt.Interval = firstInterval;
            // Resetting the count lets a stopped or exhausted hint run its full number of repeats
            // again.
            _currentRepeatCount = 0;
            _dt.Begin();
            IsTimerRunning = true;
        }

        public void Stop()
        {
            _dt.Stop();
            IsTimerRunning = false;
        }

        public void Destroy()
        {
            // Removes the timer component from its GameObject.
            UnityEngine.Object.Destroy(_dt);
        }

    }
}
