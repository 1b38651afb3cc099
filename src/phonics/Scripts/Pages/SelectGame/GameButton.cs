/*
 * A strip item that opens an activity page and shows a checkmark when its activity has a reward
 * decoration. A click opens TargetPage when the app is the full version or the button is enabled
 * in the lite version; otherwise it shows the full-version promo. A touch that moved farther than
 * a screen-scaled threshold counts as a drag and is ignored. SelectGamePage drives the checkmark,
 * which is shown, hidden or animated after a delay, and starts the pulsing animator. Disabling the
 * object stops the pulsing and resets both scales.
 */
using System;
using System.Collections;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.NGUI.Strip;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace phonics.Scripts.Pages.SelectGame {
    public class GameButton : StripItem {
        #region Fields & Properties
        public PageBase TargetPage;
        public bool EnableInLite;

        public Texture LockedIcon;

        public GameObject Checkmark;

        public AudioClip ClickAudioClip;

        private Animator _checkmarkAnimator;
        private AudioSource _checkmarkSound;
        private Animator _animator;

        /// <summary>
        /// Null when TargetPage is not set; SelectGamePage treats null as a match when choosing
        /// which button to highlight.
        /// </summary>
        public Type TargetType {
            get { return TargetPage == null ? null : TargetPage.GetType(); }
        }
        #endregion
        #region MonoBehaviour
        private void Awake() {
            _checkmarkAnimator = Checkmark.GetComponent<Animator>();
            _checkmarkSound = Checkmark.GetComponent<AudioSource>();
            _animator = GetComponent<Animator>();
        }

        private void Start() {
            UIEventListener.Get(BoxCollider.gameObject).onClick += go => {

                // The threshold scales with width relative to the initial screen. Example: initial
                // width 1024, screen 2048, InitClickThreshold 40 gives 40 × 2 × 0.25 = 20, so a
                // touch that moved more than 20 is ignored.
                var screenCoeff = (float)Screen.width / (Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current as Application).InitScreenSize.x;
                var clickMagnitudeThreshold = (Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current as Application).InitClickThreshold * screenCoeff * 0.25;

                if (NGUI.Scripts.UI.UICamera.currentTouch.totalDelta.magnitude > clickMagnitudeThreshold) {
                    return;
                }

                NGUITools.PlaySound(ClickAudioClip);

                // Same full-version or lite check as SetIcon, so a locked icon and the promo go
                // together.
                var enable = Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current.IsFullVersion || EnableInLite;
                if (enable) {
                    Assets.FenvilorLib.Unity3D.Application.EntryPointBase.NavigationController.NavitageTo(TargetPage);
                } else {
                    (Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current as Application).ShowFullVersionPromo((PageBase)Assets.FenvilorLib.Unity3D.Application.EntryPointBase.NavigationController.ActivPage());
                }
            };
        }

        /// <summary>
        /// Stops pulsing and resets scales, so a button that was mid-pulse or mid-zoom starts from
        /// normal size when shown again.
        /// </summary>
        private void OnDisable() {
            StopPulsingAnimation();
            transform.localScale = Vector3.one;
            Checkmark.transform.localScale = Vector3.one;
        }
        #endregion

        #region Public
        public bool CheckmarkWasInactive {
            get { return !Checkmark.gameObject.activeSelf; }
        }

        /// <summary>
        /// Returns a fixed 3.75 s, which SelectGamePage uses as the delay before highlighting; the
        /// coroutine itself waits 2 s before the checkmark appears.
        /// </summary>
        public TimeSpan AnimateCheckmarkAndGetDuration() {
            StartCoroutine(AnimateZoomWithDelay());
            return TimeSpan.FromSeconds(3.75);
        }

        public void ShowCheckmark() {
            Checkmark.gameObject.SetActive(true);
            Checkmark.transform.localScale = Vector3.one;
        }

        public void HideCheckmark() {
            Checkmark.gameObject.SetActive(false);
        }

        private IEnumerator AnimateZoomWithDelay() {
            yield return new WaitForSeconds(2f);
            Checkmark.gameObject.SetActive(true);
            // Scale is set to zero before "CheckmarkZoom" plays, so the checkmark starts
            // invisible; its sound comes half a second later.
            Checkmark.gameObject.transform.localScale = Vector3.zero;
            _checkmarkAnimator.Play("CheckmarkZoom");
            _checkmarkSound.PlayDelayed(0.5f);
        }

        public void StartPulsingAnimation() {
            _animator.enabled = true;
        }

        private void StopPulsingAnimation() {
            _animator.enabled = false;
        }

        /// <summary>
        /// An unlocked button unloads the lock icon. A locked one unloads its current texture and
        /// shows the lock icon instead.
        /// </summary>
        public void SetIcon() {
            var isEnable = Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current.IsFullVersion || EnableInLite;
            if (isEnable) {
                Assets.FenvilorLib.Unity3D.Application.EntryPointBase.ResourcesLoader.Unload(LockedIcon);
            } else {
                Assets.FenvilorLib.Unity3D.Application.EntryPointBase.ResourcesLoader.Unload(GetComponent<NGUI.Scripts.UI.UITexture>().mainTexture);
                GetComponent<NGUI.Scripts.UI.UITexture>().mainTexture = LockedIcon;
            }
        }
        #endregion
    }
}
