using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Sound;
using UnityEngine;

namespace phonics.Scripts
{
    /// <summary>
    /// The game's media player. Voices (spoken clips) and effects each play on their own
    /// AudioSource and are stopped separately; voice lines chain clips with a gap; deferred sounds
    /// start after a delay counted from the call. Background music and park ambience loop on sources
    /// of their own. Clip ends, delays and callbacks run on game time (Time.time), checked each frame.
    /// Voices and effects are the Resources "Sounds/" + name, played through the base player's
    /// sources; the music and ambience names are full resource paths.
    /// </summary>
    public class AppMediaPlayer : MediaPlayer
    {
        #region Nested types
        /// <summary>
        /// A clip that is playing.
        /// </summary>
        private class PlayingSound
        {
            public string Name;
            public bool IsEffect;
            /// <summary>
            /// The base player's source; null when there is no such clip.
            /// </summary>
            public AudioSource Source;
            /// <summary>
            /// Game time at which the clip ends; never for a looping clip.
            /// </summary>
            public float EndTime;
            public Action OnEnd;
        }

        /// <summary>
        /// A voice waiting for its start time.
        /// </summary>
        private class PendingSound
        {
            public string Name;
            public float StartTime;
            public bool StopOtherSounds;
            public Action OnEnd;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Pause between the clips of a voice line unless a gap is given.
        /// </summary>
        private static readonly TimeSpan DefaultLineGap = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Number of "incorrect/incorrectN" clips, N from 1.
        /// </summary>
        private const int IncorrectSoundsCount = 3;

        /// <summary>
        /// Music volumes: normal, quiet under a voice, and off while a game page is open.
        /// </summary>
        public float LoudMusicVolume = 0.3f;
        public float SilentMusicVolume = 0.1f;

        private readonly List<PlayingSound> _playing = new List<PlayingSound>();
        private readonly List<PendingSound> _pending = new List<PendingSound>();
        private AudioSource _musicSource;
        private AudioSource _ambienceSource;
        private int _incorrectSoundIndex;
        #endregion

        #region Voices
        /// <summary>
        /// Plays a voice; other voices go on playing.
        /// </summary>
        public override void PlaySound(string sound)
        {
            PlaySound(sound, null, false, false);
        }

        /// <summary>
        /// Plays a voice, first stopping the other voices when stopOtherSounds is true.
        /// </summary>
        public void PlaySound(string sound, bool stopOtherSounds)
        {
            PlaySound(sound, null, stopOtherSounds, false);
        }

        /// <summary>
        /// Plays a voice. onEnd (may be null) runs when the clip ends, not when it is stopped;
        /// stopOtherSounds first stops the voices playing now; a looping voice never ends by itself.
        /// </summary>
        public void PlaySound(string sound, Action onEnd = null, bool stopOtherSounds = false, bool loop = false)
        {
            Play(sound, false, stopOtherSounds, loop, 1f, onEnd, Time.time);
        }

        /// <summary>
        /// Plays a voice after delayMilliseconds, counted from now; 0 plays it at once. It may
        /// overlap the voices then playing unless stopOtherSounds is true, which stops them when it
        /// starts. onEnd (may be null) runs when it ends.
        /// </summary>
        public void DeferredSoundPlay(string sound, int delayMilliseconds = 0, bool stopOtherSounds = false, Action onEnd = null)
        {
            Schedule(sound, delayMilliseconds / 1000f, stopOtherSounds, onEnd);
        }

        /// <summary>
        /// Says an item's name again, cutting off the other voices.
        /// </summary>
        public void SoundItem(string sound)
        {
            PlaySound(sound, null, true);
        }

        /// <summary>
        /// Says one of the "try again" voices (they take turns), cutting off the other voices, and
        /// returns its length.
        /// </summary>
        public TimeSpan PlayIncorrectSound()
        {
            var sound = SoundName.SharedIncorrectPrefix + (_incorrectSoundIndex % IncorrectSoundsCount + 1);
            _incorrectSoundIndex++;
            PlaySound(sound, null, true);
            return GetSoundDuration(sound);
        }

        /// <summary>
        /// Stops the voices with this name, and cancels any still waiting to start.
        /// </summary>
        public void StopSound(string sound)
        {
            _pending.RemoveAll(p => p.Name == sound);
            foreach (var playing in _playing.ToArray())
            {
                if (!playing.IsEffect && playing.Name == sound)
                {
                    StopPlaying(playing);
                }
            }
        }

        /// <summary>
        /// Stops every playing voice (not the effects); their onEnd callbacks do not run. Voices
        /// still waiting to start are left to StopAllSoundTimers.
        /// </summary>
        public void StopAllSounds()
        {
            foreach (var playing in _playing.ToArray())
            {
                if (!playing.IsEffect)
                {
                    StopPlaying(playing);
                }
            }
        }

        /// <summary>
        /// Cancels every voice still waiting to start (deferred sounds and the rest of voice lines).
        /// </summary>
        public void StopAllSoundTimers()
        {
            _pending.Clear();
        }

        /// <summary>
        /// Called by a page being left, after it stopped the sounds: cancels the waiting voices and
        /// drops the callbacks of anything still playing, so nothing calls back into the old page.
        /// </summary>
        public void Finalize()
        {
            StopAllSoundTimers();
            foreach (var playing in _playing)
            {
                playing.OnEnd = null;
            }
        }
        #endregion

        #region Voice lines
        /// <summary>
        /// Plays the clips one after another with a 500 ms pause; returns the line, to be passed to
        /// StopSoundsLine.
        /// </summary>
        public List<string> PlaySoundsLine(params string[] sounds)
        {
            return PlaySoundsLine(null, TimeSpan.Zero, DefaultLineGap, sounds);
        }

        /// <summary>
        /// Plays the clips one after another with a 500 ms pause; onEnd runs when the last ends.
        /// </summary>
        public List<string> PlaySoundsLine(Action onEnd, params string[] sounds)
        {
            return PlaySoundsLine(onEnd, TimeSpan.Zero, DefaultLineGap, sounds);
        }

        /// <summary>
        /// Plays the clips one after another, the first after the delay, each next one the gap
        /// after the end of the one before (a negative gap overlaps them).
        /// </summary>
        public List<string> PlaySoundsLine(TimeSpan delay, TimeSpan gap, params string[] sounds)
        {
            return PlaySoundsLine(null, delay, gap, sounds);
        }

        /// <summary>
        /// Plays the clips one after another, the first after the delay, each next one the gap
        /// after the end of the one before (a negative gap overlaps them); onEnd (may be null) runs
        /// when the last clip ends, or at once for an empty line. The clips do not stop other
        /// voices.
        /// </summary>
        public List<string> PlaySoundsLine(Action onEnd, TimeSpan delay, TimeSpan gap, params string[] sounds)
        {
            var start = delay.TotalSeconds;
            for (var i = 0; i < sounds.Length; i++)
            {
                var isLast = i == sounds.Length - 1;
                Schedule(sounds[i], (float)start, false, isLast ? onEnd : null);
                start += GetSoundDuration(sounds[i]).TotalSeconds + gap.TotalSeconds;
            }
            if (sounds.Length == 0 && onEnd != null)
            {
                onEnd();
            }
            return new List<string>(sounds);
        }

        /// <summary>
        /// Stops the line's clips, both the playing one and those still to come; its onEnd does
        /// not run. A null line is ignored.
        /// </summary>
        public void StopSoundsLine(List<string> line)
        {
            if (line == null)
            {
                return;
            }
            foreach (var sound in line)
            {
                StopSound(sound);
            }
        }
        #endregion

        #region Effects
        /// <summary>
        /// Plays a sound effect, first stopping the other effects when stopOtherEffects is true; a
        /// looping one plays until stopped.
        /// </summary>
        public void PlaySoundEffect(string sound, bool stopOtherEffects = false, bool loop = false, float volume = 1f)
        {
            Play(sound, true, stopOtherEffects, loop, volume, null, Time.time);
        }

        /// <summary>
        /// Stops the effects with this name.
        /// </summary>
        public void StopSoundEffect(string sound)
        {
            foreach (var playing in _playing.ToArray())
            {
                if (playing.IsEffect && playing.Name == sound)
                {
                    StopPlaying(playing);
                }
            }
        }

        /// <summary>
        /// Stops every playing effect (not the voices, music or ambience).
        /// </summary>
        public void StopAllSoundEffects()
        {
            foreach (var playing in _playing.ToArray())
            {
                if (playing.IsEffect)
                {
                    StopPlaying(playing);
                }
            }
        }
        #endregion

        #region Background music and park ambience
        /// <summary>
        /// Starts the looping menu music at the loud volume, unless it is already playing.
        /// </summary>
        public void PlayBackgroundMusic()
        {
            var source = GetMusicSource();
            if (!source.isPlaying)
            {
                source.Play();
            }
        }

        /// <summary>
        /// Stops the menu music.
        /// </summary>
        public void StopBackgroundMusic()
        {
            if (_musicSource != null)
            {
                _musicSource.Stop();
            }
        }

        /// <summary>
        /// Back to the normal music volume (the music keeps playing or stays stopped).
        /// </summary>
        public void BackgroundMusicMakeLoud()
        {
            SetMusicVolume(LoudMusicVolume);
        }

        /// <summary>
        /// Quiet music under a voice.
        /// </summary>
        public void BackgroundMusicMakeSilent()
        {
            SetMusicVolume(SilentMusicVolume);
        }

        /// <summary>
        /// No music to be heard while a game page is open; it goes on playing at volume 0.
        /// </summary>
        public void BackgroundMusicTurnVolumeOff()
        {
            SetMusicVolume(0f);
        }

        /// <summary>
        /// Starts the looping park sounds of the game pages, unless they are already playing.
        /// </summary>
        public void PlayParkAmbience()
        {
            if (_ambienceSource == null)
            {
                _ambienceSource = CreateLoopSource(SoundName.ParkAmbienceFileName);
            }
            if (!_ambienceSource.isPlaying)
            {
                _ambienceSource.Play();
            }
        }

        /// <summary>
        /// Stops the park sounds.
        /// </summary>
        public void StopParkAmbience()
        {
            if (_ambienceSource != null)
            {
                _ambienceSource.Stop();
            }
        }
        #endregion

        #region Unity messages
        /// <summary>
        /// Starts the voices whose time has come, then ends the clips whose time is up and runs
        /// their callbacks. A callback may start or stop sounds.
        /// </summary>
        private void Update()
        {
            var now = Time.time;
            foreach (var pending in _pending.ToArray())
            {
                if (_pending.Contains(pending) && now >= pending.StartTime)
                {
                    _pending.Remove(pending);
                    Play(pending.Name, false, pending.StopOtherSounds, false, 1f, pending.OnEnd, pending.StartTime);
                }
            }
            foreach (var playing in _playing.ToArray())
            {
                if (_playing.Contains(playing) && now >= playing.EndTime)
                {
                    // The clip has ended by itself: its source is free for the base player again.
                    _playing.Remove(playing);
                    if (playing.OnEnd != null)
                    {
                        playing.OnEnd();
                    }
                }
            }
        }
        #endregion

        #region Private
        private void Schedule(string sound, float delaySeconds, bool stopOtherSounds, Action onEnd)
        {
            if (delaySeconds <= 0f)
            {
                Play(sound, false, stopOtherSounds, false, 1f, onEnd, Time.time);
                return;
            }
            _pending.Add(new PendingSound
            {
                Name = sound,
                StartTime = Time.time + delaySeconds,
                StopOtherSounds = stopOtherSounds,
                OnEnd = onEnd
            });
        }

        /// <summary>
        /// Starts a clip on one of the base player's sources; startTime is when it was due, from which
        /// its end counts.
        /// </summary>
        private void Play(string sound, bool isEffect, bool stopOthers, bool loop, float volume, Action onEnd, float startTime)
        {
            if (stopOthers)
            {
                foreach (var playing in _playing.ToArray())
                {
                    if (playing.IsEffect == isEffect)
                    {
                        StopPlaying(playing);
                    }
                }
            }
            var clip = GetClip(sound);
            var source = PlayClip(clip, loop, volume);
            _playing.Add(new PlayingSound
            {
                Name = sound,
                IsEffect = isEffect,
                Source = source,
                EndTime = loop ? float.MaxValue : startTime + (clip != null ? clip.length : 0f),
                OnEnd = onEnd
            });
        }

        /// <summary>
        /// Stops a clip before its end (its onEnd does not run).
        /// </summary>
        private void StopPlaying(PlayingSound playing)
        {
            _playing.Remove(playing);
            StopClip(playing.Source);
        }

        /// <summary>
        /// A source of its own (not one of the base player's) for music or ambience.
        /// </summary>
        private AudioSource CreateLoopSource(string fullPath)
        {
            var source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(fullPath);
            source.loop = true;
            return source;
        }

        private void SetMusicVolume(float volume)
        {
            GetMusicSource().volume = volume;
        }

        private AudioSource GetMusicSource()
        {
            if (_musicSource == null)
            {
                _musicSource = CreateLoopSource(SoundName.BackroundMusicFullFileName);
                _musicSource.volume = LoudMusicVolume;
            }
            return _musicSource;
        }
        #endregion
    }
}
