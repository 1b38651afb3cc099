using System;
using System.Collections;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages.Rewards.SelectPlatformMenu;
using UnityEngine;

namespace phonics.Scripts.Pages.Rewards {
    /// <summary>
    /// Overlay of the child's finished floats, one button each with its stickers; tapping one
    /// parades that float, and Escape or the back button closes the overlay.
    /// </summary>
    public class MyFloatsMenu : MonoBehaviour {
        #region Fields & Properties
        public UIButtonSimple BackButton;
        public PageBase ParadePage;
        [SerializeField]
        private SelectPlatfromButton[] _floatButtons;
        #endregion
        #region Event handlers

        public event Action Closed;

        protected virtual void OnClosed() {
            var handler = Closed;
            if (handler != null) {
                handler();
            }
        }
        #endregion

        #region MonoBehaviour
        private void Awake() {
            BackButton.Click += (sender, args) => StartCoroutine(CloseEndOfFrame());

            foreach (var floatButton in _floatButtons) {
                UIEventListener.Get(floatButton.gameObject).onClick += go => {
                    Application.Current.BackNavigationByEscape = true;
                    EntryPointBase.NavigationController.NavitageTo(ParadePage,
                        new ParadeEnterArgs { PlaformId = go.GetComponent<SelectPlatfromButton>().PlatfromId });
                };
            }
        }

        private void Update() {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                StartCoroutine(CloseEndOfFrame());
            }
        }
        #endregion

        /// <summary>
        /// Back navigation by Escape stays off while the menu is open and comes back only at the
        /// end of the frame, so the press that closes the menu does not also leave the page.
        /// </summary>
        private IEnumerator CloseEndOfFrame() {
            yield return new WaitForEndOfFrame();
            Hide();
            Application.Current.BackNavigationByEscape = true;
            OnClosed();
        }

        /// <summary>
        /// Draws the floats of MyFloats in order on the first buttons and hides the rest.
        /// </summary>
        public void Show() {
            Application.Current.BackNavigationByEscape = false;
            gameObject.SetActive(true);
            var floats = RewardsDataManager.Instance.MyFloats;
            for (var i = 0; i < _floatButtons.Length; i++) {
                _floatButtons[i].gameObject.SetActive(i < floats.Count);
                if (i < floats.Count) {
                    _floatButtons[i].GetComponent<UITexture>().mainTexture = EntryPointBase.ResourcesLoader.Load<Texture2D>("Images/Rewards/Platforms/" + floats[i].Name + "/platform");
                    _floatButtons[i].DrawRewardAndStickers(floats[i]);
                }
            }
        }

        public void Hide() {
            gameObject.SetActive(false);
        }
    }
}
