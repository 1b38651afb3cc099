// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): base of scripts; receives Unity's messages
// (found by reflection, private ones on base classes included) and runs coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Base class of scripts (Unity API). Messages: Awake (first time the object is active), OnEnable, Start
    /// (before the first Update), Update, LateUpdate, OnGUI, OnDisable, OnDestroy. Coroutines stop when the
    /// object is deactivated or the script destroyed.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        #region Fields

        /// <summary>Awake has run.</summary>
        internal bool _awakeCalled;

        /// <summary>Start has run (or is running).</summary>
        internal bool _startCalled;

        /// <summary>OnEnable has run and OnDisable not since.</summary>
        internal bool _onEnableCalled;

        /// <summary>The message methods this script's type declares.</summary>
        internal readonly EngineMessages.MessageSet _messages;

        #endregion

        #region Construction

        /// <summary>Creates a script; use GameObject.AddComponent rather than this.</summary>
        public MonoBehaviour()
        {
            _messages = EngineMessages.For(GetType());
        }

        #endregion

        #region Coroutines

        /// <summary>
        /// Starts a coroutine: it runs at once up to its first yield. Yields: null (next frame), WaitForSeconds
        /// (scaled time, at least one frame), WaitForEndOfFrame, another Coroutine, or a nested IEnumerator.
        /// Returns null (with an error) when the object is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (_isDestroyed || (object)gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineStub.Register(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>Stops the coroutine that was started with this very IEnumerator (null throws, as in Unity).</summary>
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            foreach (Coroutine coroutine in EngineStub.Coroutines)
            {
                if ((object)coroutine._owner == this && coroutine._routine == routine)
                    coroutine.Stop();
            }
        }

        /// <summary>Stops every coroutine of this script.</summary>
        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in EngineStub.Coroutines)
            {
                if ((object)coroutine._owner == this)
                    coroutine.Stop();
            }
        }

        #endregion

        #region Lifecycle (engine side)

        /// <summary>
        /// Runs Awake the first time the object is active, then OnEnable / OnDisable as the active-and-enabled
        /// state changes; stops the coroutines when the object is inactive.
        /// </summary>
        internal override void RefreshLifecycle()
        {
            if (_isDestroyed || (object)gameObject == null)
                return;
            bool active = gameObject.activeInHierarchy;
            if (active && !_awakeCalled)
            {
                _awakeCalled = true;
                EngineMessages.Call(this, _messages.Awake);
                if (_isDestroyed)
                    return;
                active = gameObject.activeInHierarchy;
            }
            bool wanted = active && _isEnabled;
            if (wanted && !_onEnableCalled)
            {
                _onEnableCalled = true;
                EngineMessages.Call(this, _messages.OnEnable);
            }
            else if (!wanted && _onEnableCalled)
            {
                _onEnableCalled = false;
                EngineMessages.Call(this, _messages.OnDisable);
            }
            if (!gameObject.activeInHierarchy)
                StopAllCoroutines();
        }

        /// <inheritdoc/>
        internal override void BeforeDestroy()
        {
            if (_onEnableCalled)
            {
                _onEnableCalled = false;
                EngineMessages.Call(this, _messages.OnDisable);
            }
            StopAllCoroutines();
        }

        /// <inheritdoc/>
        internal override void OnDestroyMessage()
        {
            if (_awakeCalled)
                EngineMessages.Call(this, _messages.OnDestroy);
            StopAllCoroutines();
        }

        /// <summary>True when Start should run now.</summary>
        internal bool IsWaitingForStart
        {
            get { return !_startCalled && _awakeCalled && isActiveAndEnabled; }
        }

        /// <summary>True when Update/LateUpdate/OnGUI should run.</summary>
        internal bool IsUpdating
        {
            get { return _startCalled && isActiveAndEnabled && !IsDestroyPending(); }
        }

        /// <summary>True when Destroy was called on this script or on its object or one above it.</summary>
        private bool IsDestroyPending()
        {
            if (_isDestroyPending)
                return true;
            for (Transform t = transform; (object)t != null; t = t.parent)
            {
                if (t.gameObject._isDestroyPending)
                    return true;
            }
            return false;
        }

        /// <summary>Runs Start (as a coroutine when it returns IEnumerator).</summary>
        internal void RunStart()
        {
            _startCalled = true;
            IEnumerator routine = EngineMessages.Call(this, _messages.Start) as IEnumerator;
            if (routine != null && !_isDestroyed && gameObject.activeInHierarchy)
                StartCoroutine(routine);
        }

        #endregion
    }
}
