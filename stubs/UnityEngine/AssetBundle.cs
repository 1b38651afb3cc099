// Stand-in for the Unity engine (UnityEngine.AssetBundle): a bundle file opened from disk; its content is not read.
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// An asset bundle loaded from a file (Unity API). The stand-in only opens the file: the assets keep coming
    /// from the Resources folders.
    /// </summary>
    public class AssetBundle : Object
    {
        #region Members

        /// <summary>
        /// The bundle in the file at path, named after the file; null when there is no such file, with Unity's
        /// error "Unable to open archive file: PATH".
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { name = Path.GetFileName(path) };
        }

        /// <summary>Unloads the bundle: from then on it equals null.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            DestroyNow(this);
        }

        #endregion
    }
}
