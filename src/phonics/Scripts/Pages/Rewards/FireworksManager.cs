/*
 * Shows a full-screen fireworks reward over a fading background and blocks the rest of the page's
 * input while it plays. PlayFireworks turns on emission for one particle system, chosen in
 * rotation, and fades the background in over 0.75 s. It then starts an 8-second DispatcherTimer
 * whose tick stops and clears every system and fades the background out before input is restored.
 * While playing, the listed pointer reporters are off, the camera is on and Escape back navigation
 * is off. Pressing Escape ends the show early. The rotation index is static, so every instance
 * shares it.
 */
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;
using System;
using System.Collections;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.NGUI.Input;
using NGUI.Scripts.UI;

namespace phonics.Scripts.Pages.Rewards {
    public class FireworksManager : MonoBehaviour {
        #region Fields & Properties
        /// <summary>
        /// Starts at -1 so the first PlayFireworks call increments it to index 0; being static, the
        /// rotation carries on across instances.
        /// </summary>
        private static int _fireworksIndex = -1;
        [SerializeField]
        private SpriteRenderer _background;
        [SerializeField]
        private UICamera _camera;
        public ParticleSystem[] RealFireworks;
        public PointerManipulationReporter[] ReportersToDisable;
        /// <summary>
        /// Cached in Awake and used as the wrap limit for the rotation index.
        /// </summary>
        private int _fireworksCount;
        /// <summary>
        /// Becomes true through SetFlags(false) at the start of PlayFireworks, and false again
        /// after the tick's fade-out completes or Escape is handled; Update ignores Escape while it
        /// is false.
        /// </summary>
        private bool _isPlaying;
        /// <summary>
        /// Keeps the latest background fade so that a new fade can stop it first; otherwise two
        /// storyboards would write alpha at once.
        /// </summary>
        private Storyboard _backgroundStoryboard;
        private DispatcherTimer _fireworksTimer;
        #endregion
        #region MonoBehaviour
        /// <summary>
        /// Puts the manager into its idle state. The background is scaled by the inverse of the
        /// graphic coefficient (a coefficient of 2 gives 0.5), the camera is off, particles are
        /// cleared and not emitting, and alpha is 0, so the first fade-in starts from invisible.
        /// </summary>
        private void Awake() {
            _isPlaying = false;
            _fireworksCount = RealFireworks.Length;
            _background.transform.localScale = Vector3.one * (1 / Assets.FenvilorLib.Unity3D.ResourcesHelpers.GraphicCoefficient.GetCoefficient());
            _camera.enabled = false;
            ClearAllFireworks();
            StopAllFireworks();
            _background.color = new Color(_background.color.r, _background.color.g, _background.color.b, 0);
        }
        private void Update() {
            // Undoes what PlayFireworks set up without waiting for the timer; the timer component
            // is stopped and destroyed so its tick cannot later run the normal fade-out and flag
            // reset.
            if (Input.GetKeyDown(KeyCode.Escape) && _isPlaying) {
                ClearAllFireworks();
                StopAllFireworks();
                _fireworksTimer.Stop();
                Destroy(_fireworksTimer);
                _isPlaying = _camera.enabled = false;
                foreach (var reporter in ReportersToDisable) {
                    reporter.enabled = true;
                }
                // No callback, because the flags were already restored directly above, apart from
                // back navigation.
                BackgroundDisappear(null);
                // Back navigation by Escape is turned back on only after the current frame ends
                // rather than immediately, so it stays off for the rest of the frame in which
                // Escape was handled.
                StartCoroutine(SetBackNavigationByEscEndOfFrame());
            }
        }

        private IEnumerator SetBackNavigationByEscEndOfFrame() {
            yield return new WaitForEndOfFrame();
            Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current.BackNavigationByEscape = true;
        }

        #endregion
        #region Actions
        /// <summary>
        /// When leaveActivity is true, navigation goes back as soon as the 0.75 s fade-in
        /// completes, while emission and the timer keep running. Example rotation with three
        /// systems: successive calls use indices 0, 1, 2, 0.
        /// </summary>
        public void PlayFireworks(bool leaveActivity) {
            SetFlags(false);
            gameObject.SetActive(true);
            _fireworksIndex++;
            if (_fireworksIndex >= _fireworksCount) {
                _fireworksIndex = 0;
            }
            RealFireworks[_fireworksIndex].enableEmission = true;
            if (leaveActivity) {
                BackgroundAppear(() => {
                    Assets.FenvilorLib.Unity3D.Application.EntryPointBase.NavigationController.GoBack();
                });
            } else {
                BackgroundAppear(null);
            }
            // A new timer component is added to this object on each call; Update destroys the
            // current one on Escape.
            _fireworksTimer = gameObject.AddComponent<DispatcherTimer>();
            _fireworksTimer.Interval = TimeSpan.FromSeconds(8);
            // Emission is stopped and existing particles cleared before the fade-out, and input
            // comes back only once the fade-out has completed.
            _fireworksTimer.Tick += (sender, args) => {
                StopAllFireworks();
                ClearAllFireworks();
                BackgroundDisappear(() => { SetFlags(true); });
            };
            _fireworksTimer.Begin();
        }

        private void BackgroundAppear(Action onComplete) {
            BackgroundAlphaAnimate(0f, 1f, onComplete);
        }

        private void BackgroundDisappear(Action onComplete) {
            BackgroundAlphaAnimate(1f, 0f, onComplete);
        }

        /// <summary>
        /// Animates only the alpha channel from 'from' to 'to' over 0.75 s and keeps RGB as it is.
        /// onComplete, when not null, runs on this storyboard's Completed event.
        /// </summary>
        private void BackgroundAlphaAnimate(float @from, float to, Action onComplete) {
            var showAnimation = new DoubleAnimation {
                Duration = TimeSpan.FromSeconds(0.75),
                From = from,
                To = to
            };
            showAnimation.Tick += o => {
                _background.color = new Color(_background.color.r, _background.color.g, _background.color.b, (float)o);
            };
            if (_backgroundStoryboard != null) {
                _backgroundStoryboard.Stop();
            }
            _backgroundStoryboard = gameObject.AddComponent<Storyboard>();
            _backgroundStoryboard.Children.Add(showAnimation);
            _backgroundStoryboard.Completed += (sender, args) => {
                if (onComplete != null) {
                    onComplete();
                }
            };
            _backgroundStoryboard.Begin();
        }

        private void StopAllFireworks() {
            foreach (var firework in RealFireworks) {
                firework.enableEmission = false;
            }
        }

        private void ClearAllFireworks() {
            foreach (var firework in RealFireworks) {
                firework.Clear();
            }
        }

        /// <summary>
        /// Passing true restores normal input: reporters on, camera off, _isPlaying false and
        /// Escape back navigation on. Passing false does the reverse. The chained assignment gives
        /// _isPlaying and the camera the same value.
        /// </summary>
        private void SetFlags(bool enableTouchesAndBack) {
            foreach (var reporter in ReportersToDisable) {
                reporter.enabled = enableTouchesAndBack;
            }
            _isPlaying = _camera.enabled = !enableTouchesAndBack;
            Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current.BackNavigationByEscape = enableTouchesAndBack;
        }
        #endregion
    }
}
