/*
 * Shows a menu of platform buttons from which the child picks a reward platform and then confirms
 * with the Done button. Show resets the menu with the buttons disabled and Done hidden.
 * PlayVoiceIntro plays a voice line and enables the buttons through its completion callback.
 * Picking a platform highlights it, shows Done and starts a repeating hand hint aimed at Done;
 * pressing any platform button stops the intro voice and the hint. Done stores the chosen id in
 * RewardsDataManager and clears the attached decorations. It then raises StartHide and fades the
 * background out before calling Hide.
 */
using System;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.HandHint.Tap;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace phonics.Scripts.Pages.Rewards.SelectPlatformMenu {
    public class SelectPlatformMenu : MonoBehaviour {
        #region Fields & Properties
        public UIWidget Background;
        public UIButtonSimple DoneButton;
        [SerializeField]
        private SelectPlatfromButton[] _platformButtons;
        public TapHandHint HintHandDoneButton;

        /// <summary>
        /// Created in Awake and started after each platform click; the press handler stops it.
        /// </summary>
        private RepeatHint _repeatHintHand;

        /// <summary>
        /// Set once Done is clicked; after that PlayVoiceIntro uses the repeat voice line.
        /// </summary>
        private bool _firstPlatformSelected = false;

        /// <summary>
        /// Holds the voice line last chosen, so that StopSound in the press handler, OnDisable and
        /// Hide targets that one.
        /// </summary>
        private string _introVoiceName = "Rewards/Rewards_Float_Select";
        /// <summary>
        /// Empty until a platform is clicked; Done is only made visible by that click, so it holds
        /// a clicked id when Done fires.
        /// </summary>
        private string _pressedPlatformId = string.Empty;
        #endregion
        #region Event handlers

        public event Action StartHide;

        protected virtual void OnStartHide() {
            var handler = StartHide;
            if (handler != null) {
                handler();
            }
        }
        #endregion

        #region MonoBehaviour
        private void Awake() {
            // Order matters: the chosen platform and cleared decorations are written before
            // AnimateHide raises StartHide, whose listeners read RewardsDataManager.
            DoneButton.Click += (sender, args) => {
                RewardsDataManager.Instance.PlatformToAssembleId = _pressedPlatformId;
                RewardsDataManager.Instance.ClearAttachedDecorations();
                RewardsDataManager.Instance.NeedChoosePlatform = false;
                AnimateHide();

                _firstPlatformSelected = true;
            };

            foreach (var buttonSelect in _platformButtons) {
                var listener = UIEventListener.Get(buttonSelect.gameObject);
                // Reads the button component from the clicked object; an object without one is
                // ignored.
                listener.onClick += go => {
                    var platformButton = go.GetComponent<SelectPlatfromButton>();
                    if (platformButton == null) {
                        return;
                    }
                    _pressedPlatformId = platformButton.PlatfromId;
                    TuneButtons(platformButton);
                    DoneButton.gameObject.SetActive(true);

                    // Starts the repeating hint aimed at Done and stops any hand animation already
                    // playing.
                    _repeatHintHand.Start();
                    HintHandDoneButton.Stop();
                };
                listener.onPress += (go, state) => {
                    // Reacts only to press-down, which comes before the click, so the voice and
                    // hint stop as soon as a finger touches a platform.
                    if (state) {
                        Application.AppMediaPlayer.StopSound(_introVoiceName);
                        _repeatHintHand.Stop();
                    }
                };
            }

            // Built after the handlers are attached; they only use it when invoked, by which time
            // it exists. The callback moves the hand to Done's current position each time and
            // reports 2.5 s as its duration.
            _repeatHintHand = new RepeatHint(gameObject,
                                TimeSpan.FromSeconds(7),
                                TimeSpan.FromSeconds(7),
                                3,
                                () => {
                                    HintHandDoneButton.TargetPosition = DoneButton.transform.position;
                                    HintHandDoneButton.Play();
                                    return TimeSpan.FromSeconds(2.5);
                                });
        }

        /// <summary>
        /// AnimateHide leaves its Storyboard component on this object when Hide deactivates it;
        /// that leftover is removed on the next enable.
        /// </summary>
        private void OnEnable() {
            if (gameObject.GetComponent<Storyboard>() != null) {
                Destroy(gameObject.GetComponent<Storyboard>());
            }
        }

        private void OnDisable() {
            Application.AppMediaPlayer.StopSound(_introVoiceName);
        }
        #endregion

        /// <summary>
        /// Passing null highlights no button. Each button's assembled marker also follows
        /// RewardsDataManager.IsPlatformDecorated.
        /// </summary>
        private void TuneButtons(SelectPlatfromButton toHighlight) {
            foreach (var button in _platformButtons) {
                if (toHighlight == button) {
                    button.SetHighlighted();
                } else {
                    button.SetNormal();
                }
                if (RewardsDataManager.Instance.IsPlatformDecorated(button.PlatfromId)) {
                    button.SetAssembled();
                } else {
                    button.SetNotAssembled();
                }
            }
        }

        public void Show() {
            DisablePlatfromButtons();
            gameObject.SetActive(true);
            DoneButton.gameObject.SetActive(false);
            // Alpha is put back to 1 because AnimateHide leaves the background at 0.
            Background.color = new Color(Background.color.r, Background.color.g, Background.color.b, 1f);
            TuneButtons(null);
        }

        public void PlayVoiceIntro() {
            _introVoiceName = _firstPlatformSelected ? "Rewards/Rewards_Float_Select_repeat" : "Rewards/Rewards_Float_Select";
            // The buttons are enabled only from the callback passed to DeferredSoundPlay, so they
            // stay disabled from Show until the player invokes it.
            Application.AppMediaPlayer.DeferredSoundPlay(_introVoiceName, 500, true, EnablePlatformButtons);
        }

        private void DisablePlatfromButtons() {
            foreach (var button in _platformButtons) {
                button.MakeDisable();
            }
        }

        private void EnablePlatformButtons() {
            foreach (var button in _platformButtons) {
                button.MakeEnable();
            }
        }

        public void Hide() {
            gameObject.SetActive(false);
            DoneButton.gameObject.SetActive(false);
            Application.AppMediaPlayer.StopSound(_introVoiceName);
            // Restores the background music that SelectGamePage silences when it starts the intro.
            Application.AppMediaPlayer.BackgroundMusicMakeLoud();
        }

        /// <summary>
        /// StartHide is raised before the 0.5 s fade from alpha 1 to 0 starts; Hide runs only when
        /// the storyboard completes.
        /// </summary>
        private void AnimateHide() {
            OnStartHide();
            var animation = new DoubleAnimation {
                Duration = TimeSpan.FromSeconds(0.5),
                From = 1f,
                To = 0f
            };
            animation.Tick += value => {
                var color = Background.color;
                color = new Color(color.r, color.g, color.b, (float)value);
                Background.color = color;
            };
            var storyboard = gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(animation);
            storyboard.Completed += (sender, args) => {
                Hide();
            };
            storyboard.Begin();
        }
    }
}
