// Stand-in for NGUI (NGUITools): helpers to add children and sprites, toggle objects and play UI sounds.
using NGUI.Scripts.UI;
using UnityEngine;

namespace NGUI.Scripts.Internal
{
    /// <summary>
    /// Stand-in for NGUI's static helpers.
    /// </summary>
    public static class NGUITools
    {
        #region Fields
        private static AudioSource _audioSource;
        #endregion

        #region Hierarchy
        /// <summary>
        /// Instantiates <paramref name="prefab"/> as a child of <paramref name="parent"/> (local position zero,
        /// scale one, the parent's layer) and returns the clone.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            var go = Object.Instantiate(prefab);
            if (go != null && parent != null)
            {
                Attach(go, parent);
            }
            return go;
        }

        /// <summary>
        /// Adds a child object named "Sprite" under <paramref name="go"/> with a UISprite of that atlas and
        /// sprite, drawn above every widget already under <paramref name="go"/>.
        /// </summary>
        public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
        {
            var depth = NextDepth(go);
            var child = new GameObject("Sprite");
            Attach(child, go);
            var sprite = child.AddComponent<UISprite>();
            sprite.depth = depth;
            sprite.atlas = atlas;
            sprite.spriteName = spriteName;
            return sprite;
        }

        /// <summary>
        /// Activates or deactivates <paramref name="go"/>.
        /// </summary>
        public static void SetActive(GameObject go, bool state)
        {
            go.SetActive(state);
        }

        private static void Attach(GameObject child, GameObject parent)
        {
            var t = child.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            child.layer = parent.layer;
        }

        /// <summary>
        /// One more than the highest depth of the active widgets on <paramref name="go"/> and below it (0 without any).
        /// </summary>
        private static int NextDepth(GameObject go)
        {
            var depth = -1;
            foreach (var widget in go.GetComponentsInChildren<UIWidget>())
            {
                depth = Mathf.Max(depth, widget.depth);
            }
            return depth + 1;
        }
        #endregion

        #region Sound
        /// <summary>
        /// Plays <paramref name="clip"/> once through an AudioSource on the UI camera's object; returns that
        /// source, or null for a null clip.
        /// </summary>
        public static AudioSource PlaySound(AudioClip clip)
        {
            if (clip == null)
            {
                return null;
            }
            if (_audioSource == null)
            {
                var camera = UICamera.mainCamera;
                var holder = camera != null ? camera.gameObject : new GameObject("NGUITools sound");
                _audioSource = holder.GetComponent<AudioSource>();
                if (_audioSource == null)
                {
                    _audioSource = holder.AddComponent<AudioSource>();
                }
            }
            _audioSource.PlayOneShot(clip);
            return _audioSource;
        }
        #endregion
    }
}
