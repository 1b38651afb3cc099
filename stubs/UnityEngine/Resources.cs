// Stand-in for the Unity engine (UnityEngine.Resources): text assets from the output's Resources folder, prefabs
// the host registers, blank placeholders for art and silent one-second clips for sounds.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path (Unity API). TextAsset: the file under Path.Combine(AppContext.BaseDirectory,
    /// "Resources") whose path without extension equals the path (null when missing). GameObject: the prefab
    /// registered with <see cref="RegisterPrefab"/> (the prefab itself, not a clone; null and a warning when
    /// unknown). Texture/Texture2D/Sprite/Font/Material: a blank placeholder named after the path (textures are
    /// 256x256). AudioClip: a silent clip of 1 s named after the path. The same path gives the same object.
    /// </summary>
    public static class Resources
    {
        #region Fields

        private const int PlaceholderSize = 256;
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        private static Dictionary<string, string> _textFiles;

        #endregion

        #region Host API (stand-in only, not Unity API)

        /// <summary>
        /// Stand-in only: makes Load&lt;GameObject&gt;(path) return prefab. The prefab's hierarchy becomes an
        /// asset outside the scene: its scripts get no messages and it is not in EngineStub.AllObjects. Build it
        /// under an inactive root (or register it before adding scripts) so that no Awake runs on it.
        /// </summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            prefab._isAsset = true;
            prefab.transform.SetParent(null, false);
            prefab.RefreshTree();
            _prefabs[path] = prefab;
        }

        #endregion

        #region Loading

        /// <summary>Loads the asset of type T at path (see the class summary).</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>Loads the asset of the given type at path (see the class summary).</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
                return null;
            Type type = systemTypeInstance ?? typeof(Object);
            GameObject prefab;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (_prefabs.TryGetValue(path, out prefab) && prefab != null)
                    return type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
                Debug.LogWarning("Resources.Load: no prefab at " + path);
                return null;
            }
            if (type == typeof(Object))
            {
                if (_prefabs.TryGetValue(path, out prefab) && prefab != null)
                    return prefab;
                return LoadText(path);
            }
            if (type == typeof(TextAsset))
                return LoadText(path);
            if (type == typeof(AudioClip))
                return Cached("clip:" + path, () => new AudioClip(path, 1f));
            if (type == typeof(Texture) || type == typeof(Texture2D))
                return Cached("texture:" + path, () => Named(new Texture2D(PlaceholderSize, PlaceholderSize), path));
            if (type == typeof(Sprite))
                return Cached("sprite:" + path, () => Sprite.Create((Texture2D)Load(path, typeof(Texture2D)), new Rect(0f, 0f, PlaceholderSize, PlaceholderSize), new Vector2(0.5f, 0.5f)));
            if (type == typeof(Font))
                return Cached("font:" + path, () => new Font(path));
            if (type == typeof(Material))
                return Cached("material:" + path, () => Named(new Material(Shader.Find("Unlit/Texture")), path));
            return null;
        }

        /// <summary>A built-in asset: fonts (e.g. "Arial.ttf" gives the font "Arial"), else as Load.</summary>
        public static Object GetBuiltinResource(Type type, string path)
        {
            if (type == typeof(Font))
                return Cached("builtin-font:" + path, () => new Font(Path.GetFileNameWithoutExtension(path)));
            return Load(path, type);
        }

        /// <summary>Nothing to free; returns a finished operation.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        #endregion

        #region Helpers

        private static Object Cached(string key, Func<Object> make)
        {
            Object asset;
            if (!_loaded.TryGetValue(key, out asset) || asset == null)
            {
                asset = make();
                _loaded[key] = asset;
            }
            return asset;
        }

        private static Object Named(Object asset, string name)
        {
            asset.name = name;
            return asset;
        }

        private static Object LoadText(string path)
        {
            if (_textFiles == null)
                _textFiles = ScanTextFiles();
            string file;
            if (!_textFiles.TryGetValue(path.Replace('\\', '/'), out file))
                return null;
            return Cached("text:" + file, () => Named(new TextAsset(File.ReadAllBytes(file)), Path.GetFileNameWithoutExtension(file)));
        }

        private static Dictionary<string, string> ScanTextFiles()
        {
            Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(root))
                return files;
            foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
            {
                string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
                string directory = Path.GetDirectoryName(relative);
                string key = string.IsNullOrEmpty(directory)
                    ? Path.GetFileNameWithoutExtension(relative)
                    : directory.Replace('\\', '/') + "/" + Path.GetFileNameWithoutExtension(relative);
                if (!files.ContainsKey(key))
                    files[key] = file;
            }
            return files;
        }

        /// <summary>Forgets registered prefabs and loaded assets.</summary>
        internal static void ResetStub()
        {
            _prefabs.Clear();
            _loaded.Clear();
            _textFiles = null;
        }

        #endregion
    }
}
