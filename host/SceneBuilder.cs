using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Popup;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds in code the scene that Unity would load: the UI camera and root, the entry point,
    /// one inactive object per page, and for every serialized field of a component, a child
    /// object named after the field (list items get their index). Each such object gets its own
    /// spot on a grid over the screen, so a tap on its centre reaches it.
    /// </summary>
    public class SceneBuilder
    {
        #region Fields & Properties
        /// <summary>Side of a grid cell and of each created widget, in screen pixels.</summary>
        private const int CellSize = 34;
        private const int WidgetSize = 30;
        /// <summary>The grid starts above the start menu's debug corner.</summary>
        private const int GridBottom = 150;
        private const int PopupDepth = 100;

        /// <summary>Inspector value meaning "the component on the object itself".</summary>
        public static readonly object Self = new object();

        /// <summary>Inspector values: "Type.Field" to a value, a list count, a type to create or a function of the object.</summary>
        private readonly Dictionary<string, object> _inspector = new Dictionary<string, object>
        {
            { "StripItem.BoxCollider", Self },
        };

        /// <summary>Components that the scene's objects carry beside the one their field names, by type or field name.</summary>
        private readonly Dictionary<string, Type[]> _extras = new Dictionary<string, Type[]>
        {
            { "NextButton", new[] { typeof(UISprite) } },
            { "PrevButton", new[] { typeof(UISprite) } },
            { "UIButtonSimple", new[] { typeof(UITexture) } },
        };

        /// <summary>Prefabs the code loads by path, with the component each carries.</summary>
        private readonly Dictionary<string, Type> _loadedPrefabs = new Dictionary<string, Type>();

        /// <summary>Components of the prefabs that fields named "...Prefab" hold.</summary>
        private readonly Dictionary<string, Type[]> _prefabComponents = new Dictionary<string, Type[]>();

        private readonly List<PageScene> _scenes;
        private readonly Dictionary<Type, PageBase> _pages = new Dictionary<Type, PageBase>();
        private readonly IDictionary<string, object> _overrides;
        private GameObject _root;
        private GameObject _prefabs;
        private Camera _camera;
        private int _cell;
        /// <summary>False while the entry point's own objects are made: they get no grid spot.</summary>
        private bool _placing;

        public GameObject Root { get { return _root; } }

        public phonics.Scripts.Application Application { get; private set; }

        public IEnumerable<PageBase> Pages { get { return _pages.Values; } }

        public Camera Camera { get { return _camera; } }
        #endregion

        #region Build
        /// <param name="overrides">Inspector values ("Type.Field") that differ from the usual scene.</param>
        public SceneBuilder(IDictionary<string, object> overrides)
        {
            _overrides = overrides ?? new Dictionary<string, object>();
            _scenes = typeof(SceneBuilder).Assembly.GetTypes()
                .Where(t => typeof(PageScene).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (PageScene)Activator.CreateInstance(t)).ToList();
            foreach (var scene in _scenes)
            {
                scene.Configure(this);
            }
        }

        /// <summary>Sets an inspector value: "Type.Field" to a value, a list count, a type to create, <see cref="Self"/> or a Func&lt;GameObject, object&gt;.</summary>
        public void Set(string key, object value)
        {
            _inspector[key] = value;
        }

        /// <summary>Gives objects of that type, or made for that field name, these components too.</summary>
        public void Extra(string key, params Type[] components)
        {
            _extras[key] = components;
        }

        /// <summary>The components of the prefab that fields of that name hold.</summary>
        public void Prefab(string fieldName, params Type[] components)
        {
            _prefabComponents[fieldName] = components;
        }

        /// <summary>A prefab the code loads by path, carrying that component.</summary>
        public void Register(string path, Type component)
        {
            _loadedPrefabs[path] = component;
        }

        /// <summary>The scene's page of that type.</summary>
        public T Page<T>() where T : PageBase
        {
            return (T)_pages[typeof(T)];
        }

        /// <summary>
        /// Builds the whole scene inactive, sets every field, then activates it, so that Awake
        /// runs on a fully set scene as it does in Unity.
        /// </summary>
        public void Build()
        {
            var cameraObject = new GameObject("UICamera");
            cameraObject.tag = "MainCamera";
            _camera = cameraObject.AddComponent<Camera>();
            _camera.orthographic = true;
            _camera.orthographicSize = 1f;
            // As NGUI's camera, on the UI root's plane: a screen point (z 0) maps onto the widgets,
            // where the game's hit tests (collider bounds.Contains) look for it.
            cameraObject.transform.position = Vector3.zero;
            cameraObject.AddComponent<UICamera>();

            _root = new GameObject("UI Root");
            _root.SetActive(false);
            _root.transform.localScale = Vector3.one * (2f / Screen.height);
            // Prefabs are made in the UI root's units, so their clones fit under any page.
            _prefabs = new GameObject("Prefabs");
            _prefabs.SetActive(false);
            _prefabs.transform.localScale = _root.transform.localScale;

            var pageTypes = typeof(phonics.Scripts.Application).Assembly.GetTypes()
                .Where(t => typeof(PageBase).IsAssignableFrom(t) && !t.IsAbstract && t.Namespace.StartsWith("phonics"));
            foreach (var type in pageTypes)
            {
                var pageObject = NewChild(_root, type.Name, false);
                pageObject.SetActive(false);
                _pages[type] = (PageBase)pageObject.AddComponent(type);
            }

            var appObject = NewChild(_root, "Application", false);
            Application = appObject.AddComponent<phonics.Scripts.Application>();
            _placing = false;
            Fill(Application, appObject, 0);
            _placing = true;
            foreach (var page in _pages.Values)
            {
                _cell = 0;
                Fill(page, page.gameObject, 0);
                AddSceneWiring(page);
            }

            foreach (var prefab in _loadedPrefabs)
            {
                var go = NewPrefab(prefab.Key.Substring(prefab.Key.LastIndexOf('/') + 1), null);
                Fill(go.AddComponent(prefab.Value), go, 1);
                // A popup is drawn above the page it opens on.
                foreach (var widget in go.GetComponentsInChildren<UIWidget>(true))
                {
                    widget.depth = PopupDepth;
                }
                Resources.RegisterPrefab(prefab.Key, go);
                go.SetActive(true);
            }

            _root.SetActive(true);
        }

        private void AddSceneWiring(PageBase page)
        {
            foreach (var scene in _scenes)
            {
                scene.Wire(this, page);
            }
        }

        /// <summary>A button the scene wires to a call.</summary>
        public static void OnClick(GameObject button, Action action)
        {
            UIEventListener.Get(button).onClick += go => action();
        }

        /// <summary>The page that takes this tasks manager (its TasksManager field accepts it).</summary>
        public PageBase PageFor(Type tasksManagerType)
        {
            return _pages.Values.FirstOrDefault(p => SerializedFields(p.GetType())
                .Any(f => typeof(TasksManagerBase).IsAssignableFrom(f.FieldType) && f.FieldType.IsAssignableFrom(tasksManagerType)));
        }

        /// <summary>
        /// A new page of that type in place of the scene's one, set up as the scene holds a page
        /// that has not been shown yet.
        /// </summary>
        public PageBase NewPage(Type type)
        {
            var pageObject = NewChild(_root, type.Name, false);
            pageObject.SetActive(false);
            var old = _pages[type];
            var page = _pages[type] = (PageBase)pageObject.AddComponent(type);
            _cell = 0;
            Fill(page, pageObject, 0);
            AddSceneWiring(page);
            // The new page loads the bundles of the one it stands in for.
            var loader = Application.GetComponent<phonics.Scripts.StreamingAssetsLoader>();
            loader.Rules.Add(new phonics.Scripts.LoadingRules { Page = page, Bundles = loader.Rules.Find(r => r.Page == old).Bundles });
            return page;
        }

        /// <summary>True for an object outside the pages that a player can see, such as a popup.</summary>
        public bool IsOverlay(GameObject obj)
        {
            for (var t = obj.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<PageBase>() != null || t.gameObject == _prefabs || t.gameObject == Application.gameObject)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Fields
        /// <summary>Unity's serialized fields: public ones and those marked [SerializeField].</summary>
        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic && !field.IsInitOnly && !field.IsNotSerialized) || field.IsDefined(typeof(SerializeField), true))
                    {
                        yield return field;
                    }
                }
            }
        }

        private object Spec(Type owner, string field)
        {
            for (var t = owner; t != null; t = t.BaseType)
            {
                object value;
                if (_overrides.TryGetValue(t.Name + "." + field, out value) || _inspector.TryGetValue(t.Name + "." + field, out value))
                {
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets each serialized field that the scene would set: objects are created under the
        /// owner, values come from the inspector table.
        /// </summary>
        public void Fill(object target, GameObject owner, int depth)
        {
            foreach (var field in SerializedFields(target.GetType()))
            {
                var current = field.GetValue(target);
                if (current is UnityEngine.Object ? (UnityEngine.Object)current != null : current != null && !(current is ValueType))
                {
                    continue;
                }
                var spec = Spec(target.GetType(), field.Name);
                var compute = spec as Func<GameObject, object>;
                var value = spec == Self ? owner.GetComponent(field.FieldType)
                    : compute != null ? compute(owner)
                    : Create(field.FieldType, field.Name, spec, owner, depth);
                if (value != null)
                {
                    field.SetValue(target, value);
                }
            }
        }

        private object Create(Type type, string name, object spec, GameObject owner, int depth)
        {
            if (spec != null && !(spec is Type) && !(spec is int && IsObjectList(type)))
            {
                return Convert(spec, type);
            }
            if (typeof(PageBase).IsAssignableFrom(type))
            {
                var pageType = spec as Type ?? type;
                return _pages.Where(p => pageType.IsAssignableFrom(p.Key)).Select(p => p.Value).FirstOrDefault();
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var concrete = spec as Type ?? type;
                return concrete.IsAbstract ? null : ScriptableObject.CreateInstance(concrete);
            }
            if (depth > 6)
            {
                return null;
            }
            if (type == typeof(GameObject) || type == typeof(Transform) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract))
            {
                var go = name.EndsWith("Prefab") ? NewPrefab(name, type) : NewChild(owner, name, _placing);
                AddExtras(go, name);
                if (type == typeof(GameObject))
                {
                    return go;
                }
                if (type == typeof(Transform))
                {
                    return go.transform;
                }
                var component = go.GetComponent(type) ?? go.AddComponent(type == typeof(UIWidget) ? typeof(UISprite) : type);
                AddExtras(go, type.Name);
                Fill(component, go, depth + 1);
                return component;
            }
            if (IsObjectList(type))
            {
                var itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var count = spec is int ? (int)spec : 4;
                var items = Enumerable.Range(0, count).Select(i => Create(itemType, name + i, null, owner, depth)).ToList();
                if (type.IsArray)
                {
                    var array = Array.CreateInstance(itemType, count);
                    for (var i = 0; i < count; i++)
                    {
                        array.SetValue(items[i], i);
                    }
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items)
                {
                    list.Add(item);
                }
                return list;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                // Art and clips: the engine's blank placeholder, named after the field.
                return Resources.Load(name, type);
            }
            return null;
        }

        /// <summary>Adds the components the scene gives objects of that kind ("Type" or "Field").</summary>
        public void AddExtras(GameObject go, string key)
        {
            Type[] extras;
            if (_extras.TryGetValue(key, out extras))
            {
                foreach (var extra in extras.Where(e => go.GetComponent(e) == null))
                {
                    SizeWidget(go.AddComponent(extra));
                }
            }
            foreach (var widget in go.GetComponents<UIWidget>())
            {
                SizeWidget(widget);
            }
        }

        private static void SizeWidget(Component component)
        {
            var widget = component as UIWidget;
            if (widget != null)
            {
                widget.width = widget.height = WidgetSize;
            }
        }

        /// <summary>The index at the end of a list item's name, e.g. 2 for "Answers2".</summary>
        public static int ItemIndex(string name)
        {
            var digits = new string(name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
            return digits.Length == 0 ? 0 : int.Parse(digits);
        }

        private static bool IsObjectList(Type type)
        {
            var item = type.IsArray ? type.GetElementType()
                : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            return item != null && (item == typeof(GameObject) || typeof(Component).IsAssignableFrom(item));
        }

        /// <summary>
        /// A new placed child holding a T with the extras of its type, set up by the scene's own
        /// values (setUp runs first, for what the inspector sets) and then filled like any field.
        /// </summary>
        public T NewItem<T>(GameObject parent, string name, int depth, Action<T> setUp = null) where T : Component
        {
            var go = NewChild(parent, name, true);
            var item = go.AddComponent<T>();
            AddExtras(go, typeof(T).Name);
            if (setUp != null)
            {
                setUp(item);
            }
            Fill(item, go, depth);
            return item;
        }

        /// <summary>A new child at the next free grid spot of its page.</summary>
        public GameObject NewChild(GameObject parent, string name, bool placed)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.localScale = Vector3.one;
            if (placed)
            {
                var columns = Screen.width / CellSize;
                var rows = (Screen.height - GridBottom) / CellSize;
                var cell = _cell++ % (columns * rows);
                var screen = new Vector3(CellSize / 2 + cell % columns * CellSize, GridBottom + CellSize / 2 + cell / columns * CellSize, 0f);
                var world = _camera.ScreenToWorldPoint(screen);
                go.transform.position = new Vector3(world.x, world.y, 0f);
                // A child stands in front of its parent, so a tap on a shared spot reaches the child.
                var local = go.transform.localPosition;
                go.transform.localPosition = new Vector3(local.x, local.y, -1f);
                var collider = go.AddComponent<BoxCollider>();
                collider.size = new Vector3(WidgetSize, WidgetSize, 1f);
            }
            return go;
        }

        /// <summary>A prefab asset: kept under an inactive holder, outside the pages.</summary>
        private GameObject NewPrefab(string name, Type type)
        {
            var go = new GameObject(name);
            go.transform.parent = _prefabs.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            Type[] components;
            if (_prefabComponents.TryGetValue(name, out components))
            {
                foreach (var component in components)
                {
                    Fill(go.AddComponent(component), go, 1);
                }
            }
            return go;
        }
        #endregion

        #region Values
        /// <summary>
        /// Sets a field from text, as the module host's "Field=value" does; lists are comma-separated,
        /// and an item of a [Serializable] class gives its fields in order split by ':', their lists
        /// by '|' (e.g. Tasks=a:b|c,d:e|f).
        /// </summary>
        public static void SetValue(object target, string fieldName, string text)
        {
            var field = SerializedFields(target.GetType()).FirstOrDefault(f => f.Name == fieldName);
            if (field == null)
            {
                throw new HostException("no field " + fieldName + " on " + target.GetType().Name);
            }
            try
            {
                field.SetValue(target, Convert(text, field.FieldType));
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
            {
                throw new HostException("bad value " + text + " for " + fieldName);
            }
        }

        /// <param name="separator">Between list items: ',', or '|' in a field of a list item.</param>
        private static object Convert(object value, Type type, char separator = ',')
        {
            var text = value as string;
            if (text == null || type == typeof(string))
            {
                return value;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in text.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
                {
                    list.Add(Convert(item.Trim(), type.GetGenericArguments()[0]));
                }
                return list;
            }
            if (type.IsArray)
            {
                var items = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (var i = 0; i < items.Length; i++)
                {
                    array.SetValue(Convert(items[i].Trim(), type.GetElementType()), i);
                }
                return array;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                // A [Serializable] item, e.g. a task "a:b|c": its fields in order split by ':'.
                var item = Activator.CreateInstance(type);
                var fields = SerializedFields(type).ToList();
                var values = text.Split(':');
                for (var i = 0; i < Math.Min(fields.Count, values.Length); i++)
                {
                    fields[i].SetValue(item, Convert(values[i], fields[i].FieldType, '|'));
                }
                return item;
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
