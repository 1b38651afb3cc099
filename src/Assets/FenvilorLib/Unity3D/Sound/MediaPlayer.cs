using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Sound
{
    /// <summary>
    /// Plays the clips at "Sounds/" + sound name through AudioSources on its object, one source per sound
    /// playing at the same time (sources are reused once their clip has ended).
    /// </summary>
    public class MediaPlayer : MonoBehaviour
    {
        #region Fields

        /// <summary>Resource folder of the sounds.</summary>
        public const string SoundsFolder = "Sounds/";

        private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
        private readonly List<AudioSource> _sources = new List<AudioSource>();
        private readonly Dictionary<AudioSource, float> _busyUntil = new Dictionary<AudioSource, float>();

        #endregion

        #region Public methods

        /// <summary>
        /// Plays a sound once.
        /// </summary>
        public virtual void PlaySound(string sound)
        {
            PlayClip(GetClip(sound));
        }

        /// <summary>
        /// Length of a sound's clip (zero when there is no such sound).
        /// </summary>
        public virtual TimeSpan GetSoundDuration(string sound)
        {
            var clip = GetClip(sound);
            return clip != null ? TimeSpan.FromSeconds(clip.length) : TimeSpan.Zero;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// The clip of a sound name (loaded once), or null when there is none.
        /// </summary>
        protected AudioClip GetClip(string sound)
        {
            AudioClip clip;
            if (_clips.TryGetValue(sound, out clip) && clip != null)
            {
                return clip;
            }
            clip = Resources.Load<AudioClip>(SoundsFolder + sound);
            if (clip != null)
            {
                _clips[sound] = clip;
            }
            return clip;
        }

        /// <summary>
        /// Plays a clip on a free source and returns that source (null for a null clip). A looping source
        /// stays busy until <see cref="StopClip"/>.
        /// </summary>
        protected AudioSource PlayClip(AudioClip clip, bool loop = false, float volume = 1f)
        {
            if (clip == null)
            {
                return null;
            }
            var source = GetFreeSource();
            source.clip = clip;
            source.loop = loop;
            source.volume = volume;
            source.Play();
            _busyUntil[source] = loop ? float.MaxValue : Time.time + clip.length;
            return source;
        }

        /// <summary>
        /// Stops a source returned by <see cref="PlayClip"/> and frees it. Null is ignored.
        /// </summary>
        protected void StopClip(AudioSource source)
        {
            if (source == null)
            {
                return;
            }
            source.Stop();
            source.loop = false;
            _busyUntil[source] = 0f;
        }

        #endregion

        #region Private methods

        private AudioSource GetFreeSource()
        {
            foreach (var source in _sources)
            {
                float busyUntil;
                if (source != null && (!_busyUntil.TryGetValue(source, out busyUntil) || Time.time >= busyUntil))
                {
                    return source;
                }
            }
            var created = gameObject.AddComponent<AudioSource>();
            _sources.Add(created);
            return created;
        }

        #endregion
    }
}
