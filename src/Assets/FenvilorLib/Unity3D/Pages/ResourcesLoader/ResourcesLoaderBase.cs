using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.FenvilorLib.Unity3D.Pages.ResourcesLoader
{
    /// <summary>
    /// Loads assets from the Resources folders and keeps them until they are unloaded: loading the same path
    /// twice gives the same asset. Prefabs come back as they are, not instantiated.
    /// </summary>
    public class ResourcesLoaderBase
    {
        #region Fields

        private readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        #endregion

        #region Public methods

        /// <summary>
        /// The asset of type T at the resource path, or null when there is none.
        /// </summary>
        public virtual T Load<T>(string path) where T : Object
        {
            var key = typeof(T).Name + ":" + path;
            Object asset;
            if (_loaded.TryGetValue(key, out asset) && asset != null)
            {
                return (T)asset;
            }
            var loaded = Resources.Load<T>(path);
            if (loaded != null)
            {
                _loaded[key] = loaded;
            }
            return loaded;
        }

        /// <summary>
        /// Releases an asset. Null, and assets this loader never loaded, are ignored.
        /// </summary>
        public virtual void Unload(Object asset)
        {
            if (asset == null)
            {
                return;
            }
            foreach (var pair in _loaded)
            {
                if (ReferenceEquals(pair.Value, asset))
                {
                    _loaded.Remove(pair.Key);
                    return;
                }
            }
        }

        /// <summary>
        /// Releases an asset of a known type; see <see cref="Unload(Object)"/>.
        /// </summary>
        public void Unload<T>(T asset) where T : Object
        {
            Unload((Object)asset);
        }

        #endregion
    }
}
