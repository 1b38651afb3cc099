// Stand-in for the Unity engine (UnityEngine.AudioSource): playing a clip prints "sound CLIPNAME"; isPlaying
// stays true until the clip's length has passed.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plays clips (Unity API). Play, PlayOneShot and a due PlayDelayed print "sound " + clip.name through
    /// EngineStub.Print. <see cref="isPlaying"/> is true until clip.length unscaled seconds have passed (always,
    /// while looping), as audio ignores Time.timeScale. Like Unity, a disabled or inactive source does not play,
    /// and deactivating or disabling it stops it.
    /// </summary>
    public class AudioSource : Behaviour
    {
        #region Fields

        private static readonly List<AudioSource> _delayed = new List<AudioSource>();
        private AudioClip _clip;
        private float _volume = 1f;
        private bool _loop;
        private bool _playing;
        private double _endTime;
        private double _oneShotEndTime;
        private double _delayedStartTime = -1.0;

        #endregion

        #region Settings

        /// <summary>The clip Play plays.</summary>
        public AudioClip clip { get { return _clip; } set { _clip = value; } }

        /// <summary>Volume 0..1 (held only).</summary>
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }

        /// <summary>Loop the clip: isPlaying stays true until Stop.</summary>
        public bool loop { get { return _loop; } set { _loop = value; } }

        #endregion

        #region Playing

        /// <summary>True while the clip (or a one-shot) is still sounding.</summary>
        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                    return false;
                double now = Now;
                return (_playing && (_loop || now < _endTime)) || now < _oneShotEndTime;
            }
        }

        /// <summary>Plays the clip from the start: prints "sound CLIPNAME".</summary>
        public void Play()
        {
            _delayedStartTime = -1.0;
            _delayed.RemoveAll(a => ReferenceEquals(a, this));
            if (!isActiveAndEnabled || _clip == null)
                return;
            EngineStub.Print("sound " + _clip.name);
            _playing = true;
            _endTime = Now + _clip.length;
        }

        /// <summary>Plays the clip after delay seconds.</summary>
        public void PlayDelayed(float delay)
        {
            if (delay <= 0f)
            {
                Play();
                return;
            }
            _playing = false;
            _delayedStartTime = Now + delay;
            if (!_delayed.Exists(a => ReferenceEquals(a, this)))
                _delayed.Add(this);
        }

        /// <summary>Plays a clip over whatever is playing: prints "sound CLIPNAME".</summary>
        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>Plays a clip over whatever is playing: prints "sound CLIPNAME".</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!isActiveAndEnabled || clip == null)
                return;
            EngineStub.Print("sound " + clip.name);
            double end = Now + clip.length;
            if (end > _oneShotEndTime)
                _oneShotEndTime = end;
        }

        /// <summary>Stops the clip, one-shots and any delayed start.</summary>
        public void Stop()
        {
            _playing = false;
            _oneShotEndTime = 0.0;
            _delayedStartTime = -1.0;
            _delayed.RemoveAll(a => ReferenceEquals(a, this));
        }

        #endregion

        #region Engine side

        private static double Now
        {
            get { return Time._unscaledTime; }
        }

        /// <summary>Starts delayed clips that are due.</summary>
        internal static void TickAll()
        {
            foreach (AudioSource source in _delayed.ToArray())
            {
                if (source._isDestroyed)
                {
                    _delayed.RemoveAll(a => ReferenceEquals(a, source));
                    continue;
                }
                if (source._delayedStartTime >= 0.0 && Now >= source._delayedStartTime)
                    source.Play();
            }
        }

        /// <inheritdoc/>
        internal override void RefreshLifecycle()
        {
            if (!isActiveAndEnabled)
                Stop();
        }

        /// <inheritdoc/>
        internal override void BeforeDestroy()
        {
            Stop();
        }

        /// <summary>Forgets delayed clips.</summary>
        internal static void ResetStub()
        {
            _delayed.Clear();
        }

        #endregion
    }
}
