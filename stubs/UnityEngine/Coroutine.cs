// Stand-in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame):
// coroutines stepped by the engine's frame loop in simulated time.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the objects a coroutine can yield (Unity API).
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Yielded from a coroutine: resumes once this many seconds of scaled game time have passed, and never in
    /// the same frame (Unity API). With Time.timeScale = 0 it waits until time runs again.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        /// <summary>The wait in seconds.</summary>
        internal readonly float _seconds;

        /// <summary>Waits for the given seconds of scaled time.</summary>
        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    /// <summary>
    /// Yielded from a coroutine: resumes at the end of the frame, after every Update, LateUpdate and OnGUI
    /// (Unity API).
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        /// <summary>Waits for the end of the current frame.</summary>
        public WaitForEndOfFrame()
        {
        }
    }

    /// <summary>
    /// A running coroutine (Unity API; returned by StartCoroutine, can be yielded to wait for it).
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        #region Types

        private enum WaitKind
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            OtherCoroutine,
        }

        #endregion

        #region Fields

        /// <summary>The script that started the coroutine.</summary>
        internal readonly MonoBehaviour _owner;

        /// <summary>The IEnumerator that was started (StopCoroutine(IEnumerator) matches it).</summary>
        internal readonly IEnumerator _routine;

        /// <summary>Finished or stopped.</summary>
        internal bool _isDone;

        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private WaitKind _wait;
        private int _waitFrame;
        private double _resumeTime;
        private Coroutine _waitFor;

        #endregion

        #region Construction

        /// <summary>Creates a coroutine (StartCoroutine does this).</summary>
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
            _stack.Push(routine);
        }

        #endregion

        #region Stepping

        /// <summary>Stops the coroutine; it never resumes.</summary>
        internal void Stop()
        {
            _isDone = true;
            _stack.Clear();
        }

        /// <summary>True when the coroutine should resume in the given phase of the current frame.</summary>
        internal bool IsReady(bool endOfFrame)
        {
            if (_isDone)
                return false;
            switch (_wait)
            {
                case WaitKind.NextFrame:
                    return !endOfFrame && Time.frameCount > _waitFrame;
                case WaitKind.Seconds:
                    return !endOfFrame && Time.frameCount > _waitFrame && Time._time >= _resumeTime;
                case WaitKind.EndOfFrame:
                    return endOfFrame && Time.frameCount >= _waitFrame;
                default:
                    return !endOfFrame && _waitFor._isDone;
            }
        }

        /// <summary>Runs the coroutine up to its next yield (nested IEnumerators run inside).</summary>
        internal void Step()
        {
            while (!_isDone)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (_isDone)
                    return;
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        _isDone = true;
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    _stack.Push(nested);
                    continue;
                }
                Wait(yielded);
                return;
            }
        }

        private void Wait(object yielded)
        {
            _waitFrame = Time.frameCount;
            WaitForSeconds seconds = yielded as WaitForSeconds;
            Coroutine other = yielded as Coroutine;
            if (seconds != null)
            {
                _wait = WaitKind.Seconds;
                _resumeTime = Time._time + seconds._seconds;
            }
            else if (yielded is WaitForEndOfFrame)
            {
                _wait = WaitKind.EndOfFrame;
                if (!EngineStub.IsBeforeEndOfFrame)
                    _waitFrame = Time.frameCount + 1;
            }
            else if (other != null && !other._isDone)
            {
                _wait = WaitKind.OtherCoroutine;
                _waitFor = other;
            }
            else
            {
                _wait = WaitKind.NextFrame;
            }
        }

        #endregion
    }
}
