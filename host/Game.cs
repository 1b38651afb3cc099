using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Unity's part of a run: the scene, the frame loop and the typed commands. Every line the
    /// game prints goes to <see cref="Output"/> (the console unless a caller sets it).
    /// </summary>
    public class Game
    {
        #region Fields & Properties
        /// <summary>Mouse steps of a drag or a swipe.</summary>
        private const int DragSteps = 10;

        private readonly List<string> _lines = new List<string>();
        private SceneBuilder _scene;
        private object _shownPage;
        /// <summary>The game now running: the module host reports to it.</summary>
        private static Game _current;
        private static Dictionary<FieldInfo, object> _initialStatics;

        /// <summary>Every line printed since the start.</summary>
        public IList<string> Lines { get { return _lines; } }

        /// <summary>Called with every printed line, besides keeping it in <see cref="Lines"/>.</summary>
        public Action<string> Output = Console.WriteLine;

        public SceneBuilder Scene { get { return _scene; } }
        #endregion

        #region Start
        /// <summary>
        /// Resets the engine, builds the scene and lets the entry point show its start page.
        /// </summary>
        public void Start()
        {
            Start(null);
        }

        /// <summary>
        /// Starts as a fresh run of the app; prepare runs on the emptied engine before the scene
        /// is built (e.g. to set saved PlayerPrefs).
        /// </summary>
        /// <param name="inspector">Inspector values ("Type.Field") that differ from the usual scene.</param>
        public void Start(Action prepare, IDictionary<string, object> inspector = null)
        {
            EngineStub.Reset();
            EngineStub.Output = Print;
            FreshStatics();
            TasksManagerBase.ExerciseCompleted += OnExerciseCompleted;
            _current = this;
            if (prepare != null)
            {
                prepare();
            }
            _scene = new SceneBuilder(inspector);
            _scene.Build();
            Frames(2);
        }

        /// <summary>
        /// The game's static state as a new process has it: taken once, put back at every start,
        /// so games started one after another in one process do not share it.
        /// </summary>
        private static void FreshStatics()
        {
            var fields = typeof(phonics.Scripts.Application).Assembly.GetTypes()
                .Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly);
            if (_initialStatics == null)
            {
                _initialStatics = new Dictionary<FieldInfo, object>();
                foreach (var field in fields)
                {
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(field.DeclaringType.TypeHandle);
                    _initialStatics[field] = field.GetValue(null);
                }
            }
            foreach (var pair in _initialStatics)
            {
                pair.Key.SetValue(null, pair.Value);
            }
        }

        private static void OnExerciseCompleted(TasksManagerBase tasksManager)
        {
            _current.Print("exercise complete " + tasksManager.GetType().Name);
        }

        private void Print(string line)
        {
            _lines.Add(line);
            if (Output != null)
            {
                Output(line);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Runs one typed command; false on "quit".
        /// </summary>
        public bool Execute(string command)
        {
            var parts = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#"))
            {
                return true;
            }
            try
            {
                switch (parts[0])
                {
                    case "tap":
                        // Names may hold spaces, e.g. "tap Bubble round!".
                        var name = string.Join(" ", parts.Skip(1));
                        Rect button;
                        if (TryFindGuiButton(name, out button))
                        {
                            Tap(new Vector3(button.center.x, button.center.y));
                            break;
                        }
                        Tap(ScreenCentre(Find(name)));
                        break;
                    case "drag":
                        Drag(Find(parts[1]), ScreenCentre(Find(parts[2])));
                        break;
                    case "swipe":
                        var from = Find(parts[1]);
                        Drag(from, ScreenCentre(from) + new Vector3(Number(parts[2]), Number(parts[3])));
                        break;
                    case "wait":
                        Wait(Number(parts[1]));
                        break;
                    case "show":
                        Show();
                        break;
                    case "key":
                        UnityEngine.Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
                        Frames(2);
                        break;
                    case "module":
                        Module(parts[1], parts.Skip(2));
                        break;
                    case "quit":
                        return false;
                    default:
                        Print("error unknown command " + parts[0]);
                        break;
                }
            }
            catch (HostException e)
            {
                Print("error " + e.Message);
            }
            return true;
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private void Tap(Vector3 position)
        {
            UnityEngine.Input.SetMouse(position, false);
            Frames(1);
            UnityEngine.Input.SetMouse(position, true);
            Frames(1);
            UnityEngine.Input.SetMouse(position, false);
            Frames(2);
        }

        private void Drag(GameObject target, Vector3 to)
        {
            var from = ScreenCentre(target);
            UnityEngine.Input.SetMouse(from, false);
            Frames(1);
            UnityEngine.Input.SetMouse(from, true);
            Frames(1);
            for (var i = 1; i <= DragSteps; i++)
            {
                UnityEngine.Input.SetMouse(Vector3.Lerp(from, to, (float)i / DragSteps), true);
                Frames(1);
            }
            UnityEngine.Input.SetMouse(to, false);
            Frames(2);
        }

        /// <summary>Runs the frame loop for that much game time.</summary>
        public void Wait(float seconds)
        {
            Frames(Mathf.Max(1, Mathf.CeilToInt(seconds / EngineStub.FrameTime)));
        }

        private void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                EngineStub.Frame();
                ReportPage();
            }
        }

        /// <summary>Prints "page NAME" whenever the page on top of the navigation stack changes.</summary>
        private void ReportPage()
        {
            var page = ActivePage();
            if (page != null && !ReferenceEquals(page, _shownPage))
            {
                _shownPage = page;
                Print("page " + page.name);
            }
        }

        private static MonoBehaviour ActivePage()
        {
            var controller = EntryPointBase.NavigationController;
            if (controller == null || controller.ActivPage() == null)
            {
                return null;
            }
            return controller.ActivPage() as MonoBehaviour;
        }

        private static Vector3 ScreenCentre(GameObject target)
        {
            var widget = target.GetComponent<UIWidget>();
            var world = target.transform.position;
            if (widget != null)
            {
                var corners = widget.worldCorners;
                world = (corners[0] + corners[2]) * 0.5f;
            }
            var camera = UICamera.mainCamera ?? Camera.main;
            var screen = camera.WorldToScreenPoint(world);
            return new Vector3(screen.x, screen.y, 0f);
        }
        #endregion

        #region Finding and showing
        /// <summary>
        /// The active object with that name, looked for first under the active page.
        /// </summary>
        public GameObject Find(string name)
        {
            var candidates = EngineStub.AllObjects.Where(o => o != null && o.activeInHierarchy && o.name == name).ToList();
            if (candidates.Count == 0)
            {
                throw new HostException("no active object " + name);
            }
            var page = ActivePage();
            var onPage = page == null ? null : candidates.FirstOrDefault(o => IsUnder(o.transform, page.transform));
            return onPage ?? candidates.Last();
        }

        /// <summary>A button that OnGUI drew in the last frame, such as the debug "Win" button.</summary>
        private static bool TryFindGuiButton(string text, out Rect rect)
        {
            var button = GUI.DrawnButtons.FirstOrDefault(b => b.Key == text);
            rect = button.Value;
            return button.Key != null;
        }

        private static bool IsUnder(Transform child, Transform parent)
        {
            for (var t = child; t != null; t = t.parent)
            {
                if (t == parent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prints the active page and each active object under it that the scene or the game
        /// named, with the text, sprite or texture it shows; then the active objects outside the
        /// pages, such as popups, and the faces of the letter cube shown.
        /// </summary>
        private void Show()
        {
            var page = ActivePage();
            Print("page " + (page == null ? "none" : page.name));
            foreach (var obj in EngineStub.AllObjects.Where(o => o != null && o.activeInHierarchy && o.transform.parent != null))
            {
                if (page != null && (obj == page.gameObject || !IsUnder(obj.transform, page.transform)) && !_scene.IsOverlay(obj))
                {
                    continue;
                }
                Print("  " + Describe(obj));
            }
            // The letter cubes sit under the entry point: the one shown prints its faces, in the
            // order a swipe to the left brings them.
            foreach (var cube in new[] { _scene.Application.CubeForActivity1, _scene.Application.CubeForActivity2 }.Where(c => c.RootLayout.activeInHierarchy))
            {
                foreach (var face in new[] { cube.NearFace, cube.RightFace, cube.FarFace, cube.LeftFace })
                {
                    var texture = face.View.material.GetTexture("_Foreground");
                    Print("  " + face.name + (texture == null ? "" : " texture=" + texture.name));
                }
            }
            foreach (var button in GUI.DrawnButtons)
            {
                Print("  button " + button.Key);
            }
        }

        private static string Describe(GameObject obj)
        {
            var text = obj.name;
            var label = obj.GetComponent<UILabel>();
            if (label != null)
            {
                text += " text=\"" + label.text + "\"";
            }
            var sprite = obj.GetComponent<UISprite>();
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
            {
                text += " sprite=" + sprite.spriteName;
            }
            var texture = obj.GetComponent<UITexture>();
            if (texture != null && texture.mainTexture != null)
            {
                text += " texture=" + texture.mainTexture.name;
            }
            return text;
        }
        #endregion

        #region Module
        /// <summary>
        /// The module host's part: creates the tasks manager, sets its fields, hands it to a new
        /// page of its kind and shows that page.
        /// </summary>
        private void Module(string typeName, IEnumerable<string> assignments)
        {
            var type = typeof(phonics.Scripts.Application).Assembly.GetTypes()
                .FirstOrDefault(t => t.Name == typeName && typeof(TasksManagerBase).IsAssignableFrom(t));
            if (type == null)
            {
                throw new HostException("no tasks manager " + typeName);
            }
            var tasksManager = (TasksManagerBase)ScriptableObject.CreateInstance(type);
            foreach (var assignment in assignments)
            {
                var pair = assignment.Split(new[] { '=' }, 2);
                SceneBuilder.SetValue(tasksManager, pair[0], pair.Length > 1 ? pair[1] : "");
            }
            var page = _scene.PageFor(type);
            if (page == null)
            {
                throw new HostException("no page for " + typeName);
            }
            // As a module host loading the exercise: its page has not been shown yet.
            page = _scene.NewPage(page.GetType());
            ((IModule)page).SetTasksManager(tasksManager);
            EntryPointBase.NavigationController.NavitageTo(page);
            Frames(2);
        }
        #endregion
    }

    /// <summary>A command that cannot be carried out; printed as "error ...".</summary>
    public class HostException : Exception
    {
        public HostException(string message) : base(message)
        {
        }
    }
}
