// Stand-in for the Unity engine: the host-facing driver. NOT Unity API. It keeps the scene's objects, runs one
// frame at a time in Unity's message order, and resets everything between tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Host-facing driver of the engine stand-in (NOT Unity API). The host (or a test) calls <see cref="Frame()"/>
    /// for each frame of simulated time; everything the game prints goes through <see cref="Output"/>.
    /// </summary>
    public static class EngineStub
    {
        #region Fields

        /// <summary>Length of one host frame in seconds (before Time.timeScale).</summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Where every printed line goes; Console.WriteLine by default (and after Reset).</summary>
        public static Action<string> Output = Console.WriteLine;

        private static readonly List<GameObject> _gameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<ScriptableObject> _scriptableObjects = new List<ScriptableObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static bool _inFrame;
        private static bool _inEndOfFrame;

        #endregion

        #region Host API

        /// <summary>Prints one line through <see cref="Output"/>.</summary>
        public static void Print(string line)
        {
            Action<string> output = Output;
            if (output != null)
                output(line);
        }

        /// <summary>Every live GameObject of the scene, active or not, in creation order (prefab assets excluded).</summary>
        public static IEnumerable<GameObject> AllObjects
        {
            get
            {
                List<GameObject> live = new List<GameObject>();
                foreach (GameObject gameObject in _gameObjects)
                {
                    if (!gameObject._isDestroyed && !gameObject.transform.root.gameObject._isAsset)
                        live.Add(gameObject);
                }
                return live;
            }
        }

        /// <summary>Runs one frame of <see cref="FrameTime"/> seconds (scaled by Time.timeScale).</summary>
        public static void Frame()
        {
            Frame(FrameTime);
        }

        /// <summary>
        /// Runs one frame of deltaTime unscaled seconds. Order: time advances; input edges; delayed audio; Start of
        /// new scripts; Update; coroutines (null, WaitForSeconds, waits on other coroutines); LateUpdate; OnGUI;
        /// WaitForEndOfFrame coroutines; the Destroy queue; the input of the frame is cleared.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            _inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                Input.BeginFrame();
                AudioSource.TickAll();
                RunStarts();
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (behaviour.IsUpdating)
                        EngineMessages.Call(behaviour, behaviour._messages.Update);
                }
                RunCoroutines(false);
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (behaviour.IsUpdating)
                        EngineMessages.Call(behaviour, behaviour._messages.LateUpdate);
                }
                GUI.BeginFrame();
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (behaviour.IsUpdating)
                        EngineMessages.Call(behaviour, behaviour._messages.OnGUI);
                }
                _inEndOfFrame = true;
                RunCoroutines(true);
                _inEndOfFrame = false;
                ProcessDestroys();
                Input.EndFrame();
            }
            finally
            {
                _inFrame = false;
                _inEndOfFrame = false;
                _behaviours.RemoveAll(b => b._isDestroyed);
                _coroutines.RemoveAll(c => c._isDone);
                _gameObjects.RemoveAll(g => g._isDestroyed);
            }
        }

        /// <summary>
        /// For tests: destroys every object (their OnDisable/OnDestroy run), sets time back to 0 and timeScale to 1,
        /// clears PlayerPrefs (and forgets their file), Input, registered prefabs and loaded resources, the cameras,
        /// the Random seed (0); Output goes back to Console.WriteLine.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in _gameObjects.ToArray())
            {
                if (!gameObject._isDestroyed && (object)gameObject.transform.parent == null)
                    Object.DestroyNow(gameObject);
            }
            foreach (ScriptableObject asset in _scriptableObjects.ToArray())
                Object.DestroyNow(asset);
            foreach (GameObject gameObject in _gameObjects)
            {
                foreach (Component component in gameObject._components)
                    component._isDestroyed = true;
                gameObject._isDestroyed = true;
            }
            foreach (ScriptableObject asset in _scriptableObjects)
                asset._isDestroyed = true;
            foreach (Coroutine coroutine in _coroutines)
                coroutine.Stop();
            _gameObjects.Clear();
            _behaviours.Clear();
            _scriptableObjects.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _inFrame = false;
            _inEndOfFrame = false;
            Time.ResetStub();
            Input.ResetStub();
            PlayerPrefs.ResetStub();
            Resources.ResetStub();
            Camera.ResetStub();
            AudioSource.ResetStub();
            GUI.ResetStub();
            Random.InitState(0);
            Output = Console.WriteLine;
        }

        #endregion

        #region Engine side

        /// <summary>True inside a frame before its end-of-frame phase (WaitForEndOfFrame then resumes this frame).</summary>
        internal static bool IsBeforeEndOfFrame
        {
            get { return _inFrame && !_inEndOfFrame; }
        }

        /// <summary>Running coroutines (a copy).</summary>
        internal static Coroutine[] Coroutines
        {
            get { return _coroutines.ToArray(); }
        }

        /// <summary>Adds a GameObject to the scene list.</summary>
        internal static void Register(GameObject gameObject)
        {
            _gameObjects.Add(gameObject);
        }

        /// <summary>Adds a script to the update list.</summary>
        internal static void Register(MonoBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
        }

        /// <summary>Remembers a ScriptableObject so Reset can destroy it.</summary>
        internal static void Register(ScriptableObject asset)
        {
            _scriptableObjects.Add(asset);
        }

        /// <summary>Adds a started coroutine.</summary>
        internal static void Register(Coroutine coroutine)
        {
            _coroutines.Add(coroutine);
        }

        /// <summary>Queues an object for destruction at the end of the frame.</summary>
        internal static void QueueDestroy(Object obj)
        {
            if ((object)obj == null || obj._isDestroyed)
                return;
            obj._isDestroyPending = true;
            if (!_destroyQueue.Exists(o => ReferenceEquals(o, obj)))
                _destroyQueue.Add(obj);
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool started = false;
                foreach (MonoBehaviour behaviour in _behaviours.ToArray())
                {
                    if (behaviour.IsWaitingForStart)
                    {
                        started = true;
                        behaviour.RunStart();
                    }
                }
                if (!started)
                    return;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (coroutine.IsReady(endOfFrame))
                    coroutine.Step();
            }
        }

        private static void ProcessDestroys()
        {
            while (_destroyQueue.Count > 0)
            {
                Object obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                Object.DestroyNow(obj);
            }
        }

        #endregion
    }
}
