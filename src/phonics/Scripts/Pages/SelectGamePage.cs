/*
 * The activity selection page: a horizontal strip of GameButtons plus a platform selection menu, a
 * "my floats" menu and a home button, with the strip and the menus shown one at a time. On
 * navigation it opens the platform menu when RewardsDataManager says a platform must be chosen.
 * Otherwise it shows the strip, updates each button's checkmark, then scrolls to one button and
 * pulses it. The platform voice intro waits in Update until the promo popups have been requested
 * and none is showing. The platform menu's StartHide and the floats menu's Closed both return to
 * the strip.
 */
using System;
using System.Collections;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Strip;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using phonics.Scripts.Pages.Rewards;
using phonics.Scripts.Pages.Rewards.SelectPlatformMenu;
using phonics.Scripts.Pages.SelectGame;

namespace phonics.Scripts.Pages {
    public class SelectGamePage : PageBase {
        #region Fields & Properties
        public StripManager StripGamesButtons;
        public SelectPlatformMenu SelectPlatformMenu;
        public Scaler Background;

        public GameObject MyFloatsButton;
        public MyFloatsMenu MyFloatsMenu;

        public GameObject HomeButton;

        private Storyboard _scrollStoryboard;

        private bool _triedToShowPopup;

        private bool _needVoiceFloatMenu;
        #endregion

        #region MonoBehaviour
        protected override void Start() {
            base.Start();
            Background.Scale();
            // Drags on the strip are scaled by the same x factor that Background.Scale applied.
            StripGamesButtons.ScaleCoeffForDrag = Background.transform.localScale.x;
            StripGamesButtons.Redraw();

            SelectPlatformMenu.StartHide += () => {
                ShowStripMenu();
                HomeButton.SetActive(true);
                // No wait here, so highlighting is not delayed by a checkmark animation; clearing
                // DemoCheckmarkId afterwards makes the new-bonus animation run only once.
                ShowCheckmarksAndHighlightButton(false);
                RewardsDataManager.Instance.DemoCheckmarkId = null;
            };
            MyFloatsMenu.Closed += () => {
                ShowStripMenu();
                HomeButton.SetActive(true);
            };
        }

        private void ShowStripMenu() {
            StripGamesButtons.gameObject.SetActive(true);
            SelectPlatformMenu.Hide();
            MyFloatsMenu.Hide();
            // The floats button appears only when at least one float exists.
            MyFloatsButton.SetActive(RewardsDataManager.Instance.MyFloats.Count > 0);
        }

        private void ShowCheckmarksAndHighlightButton(bool wait = true) {
            var delay = ShowCheckmarksAndGetDuration(wait);
            StartCoroutine(HighlightButtonMenu(delay));
        }

        /// <summary>
        /// The strip and its springs are disabled so the child cannot drag while the page scrolls;
        /// ShowPulsingAnimation re-enables the strip. The delay starts at 1.7 s and becomes 3.75 s
        /// when a button animates a newly arrived checkmark; passing false as wait forces zero.
        /// </summary>
        private TimeSpan ShowCheckmarksAndGetDuration(bool wait) {
            var newBonusArrived = RewardsDataManager.Instance.DemoCheckmarkId != null;
            StripGamesButtons.enabled = false;
            StripGamesButtons.LeftSpring.enabled = StripGamesButtons.RightSpring.enabled = false;
            var delay = TimeSpan.FromSeconds(1.7f);
            foreach (var button in StripGamesButtons.Items) {
                var gameButton = button as GameButton;
                // A checkmark animates only if the activity has a decoration, its checkmark is
                // currently hidden and a new bonus arrived; an already decorated activity just
                // shows it.
                if (RewardsDataManager.Instance.IsDecorationForActivityInstalled(gameButton.TargetType) && gameButton.CheckmarkWasInactive && newBonusArrived) {
                    delay = gameButton.AnimateCheckmarkAndGetDuration();
                } else if (RewardsDataManager.Instance.IsDecorationForActivityInstalled(gameButton.TargetType)) {
                    gameButton.ShowCheckmark();
                } else {
                    gameButton.HideCheckmark();
                }
            }
            if (!wait) {
                delay = TimeSpan.Zero;
            }
            return delay;
        }

        /// <summary>
        /// The first button whose TargetType is null or matches ActivityToHighlight is chosen
        /// before waiting. The wait adds 0.5 s, so a 3.75 s delay becomes 4.25 s.
        /// </summary>
        private IEnumerator HighlightButtonMenu(TimeSpan delay) {
            GameButton buttonToHighlight = null;
            foreach (var button in StripGamesButtons.Items) {
                var gameButton = button as GameButton;
                if (gameButton.TargetType == null || gameButton.TargetType == RewardsDataManager.Instance.ActivityToHighlight) {
                    buttonToHighlight = gameButton;
                    break;
                }
            }
            yield return new WaitForSeconds((float)delay.TotalSeconds + 0.5f);
            ScrollStripAndAnimatePulsing(buttonToHighlight);
        }

        /// <summary>
        /// The strip moves to minus the button's x, so the button ends at the strip's origin. The
        /// duration is distance / 4000 in seconds; moving from 0 to -2000 takes 0.5 s.
        /// </summary>
        private void ScrollStripAndAnimatePulsing(GameButton stripButton) {
            var scrollAnimation = new DoubleAnimation {
                From = StripGamesButtons.Strip.transform.localPosition.x,
                To = -stripButton.transform.localPosition.x
            };
            scrollAnimation.Duration = TimeSpan.FromSeconds(Math.Abs(scrollAnimation.To - scrollAnimation.From) / 4000);
            scrollAnimation.Tick += value => {
                StripGamesButtons.Strip.transform.localPosition = new Vector3((float)value, StripGamesButtons.Strip.transform.localPosition.y);
            };
            _scrollStoryboard = gameObject.AddComponent<Storyboard>();
            _scrollStoryboard.Children.Add(scrollAnimation);
            _scrollStoryboard.Completed += (sender, args) => {
                StartCoroutine(ShowPulsingAnimation(stripButton));
            };
            _scrollStoryboard.Begin();
        }

        /// <summary>
        /// Pulsing starts 0.5 s after the scroll ends, and only then can the strip be dragged
        /// again.
        /// </summary>
        private IEnumerator ShowPulsingAnimation(GameButton stripButton) {
            yield return new WaitForSeconds(0.5f);
            stripButton.StartPulsingAnimation();
            StripGamesButtons.enabled = true;
        }

        private void ShowSelectPlatformMenu() {
            SelectPlatformMenu.Show();
            StripGamesButtons.gameObject.SetActive(false);
            MyFloatsButton.SetActive(false);
        }

        /// <summary>
        /// Opens the child's finished floats in place of the strip.
        /// </summary>
        public void ShowMyFloatsMenu() {
            MyFloatsMenu.Show();
            StripGamesButtons.gameObject.SetActive(false);
            MyFloatsButton.SetActive(false);
            HomeButton.SetActive(false);
        }

        public override void OnNavigatedTo(object arg) {
            base.OnNavigatedTo(arg);
            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();

            // Reset on every visit so the voice intro waits for this visit's popup attempt in
            // OnNavigatedToCompleted.
            _triedToShowPopup = false;

            if (RewardsDataManager.Instance.NeedChoosePlatform) {
                _needVoiceFloatMenu = true;
                ShowSelectPlatformMenu();
                HomeButton.SetActive(false);
            } else {
                _needVoiceFloatMenu = false;
                ShowStripMenu();
                HomeButton.SetActive(true);
                ShowCheckmarksAndHighlightButton();
                // Safe to clear here because ShowCheckmarksAndGetDuration has already read it
                // synchronously.
                RewardsDataManager.Instance.DemoCheckmarkId = null;
                Application.AppMediaPlayer.BackgroundMusicMakeLoud();
            }
            foreach (var button in StripGamesButtons.Items) {
                var gameButton = button as GameButton;
                gameButton.SetIcon();
            }
        }

        public override void OnNavigatedToCompleted() {
            base.OnNavigatedToCompleted();

            Application.AppMediaPlayer.StopParkAmbience();

            Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current.PromoNotifyManager.ShowPopUps();
            // Set only after ShowPopUps, so Update cannot start the voice intro before popups have
            // had a chance to appear.
            _triedToShowPopup = true;
        }

        protected override void Update() {
            base.Update();
            // Runs once per visit: the flag is cleared after the intro starts, and
            // SelectPlatformMenu.Hide later makes the music loud again.
            if (!Assets.FenvilorLib.Unity3D.Popup.NotifyManager.PopUpIsShowing &&
                _needVoiceFloatMenu &&
                _triedToShowPopup)
            {
                SelectPlatformMenu.PlayVoiceIntro();
                Application.AppMediaPlayer.BackgroundMusicMakeSilent();

                _needVoiceFloatMenu = false;
            }
        }
        #endregion

        public override void OnNavigatedFrom() {
            // Destroys the scroll storyboard so that it stops moving the strip after the page is
            // left.
            Destroy(_scrollStoryboard);

            Application.AppMediaPlayer.StopAllSounds();
            Application.AppMediaPlayer.StopAllSoundEffects();
            Application.AppMediaPlayer.Finalize();

            base.OnNavigatedFrom();
        }
    }
}
