/*
 * Runs the start menu page: a music on/off button, promo and rating buttons whose visibility
 * depends on the app's build flags, a background loaded on demand, and a hidden gesture that turns
 * on debug mode. Awake builds the four corner rectangles before Update checks input against them
 * each frame. Start wires the click handlers once. OnNavigatedTo brings the music button and
 * playback back in line with AppOptions every time the page is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.NGUI;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Popup;
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using static phonics.Scripts.Application;
using UnityEngine;

namespace phonics.Scripts.Pages
{
    public class StartMenuPage : PageBase
    {
        public UIImageButtonSimple MusicButton;
        public UIButtonSimple FullVersionButton;
        public UIButtonLockable RateUsButton;
        public UIButtonSimple NextStepButton;
        public GameObject MoreGamesButton;
        public UITexture Background;
        public string BackgroundPath;
        public UILabel Percentage;
        private List<Rect> _cornerCoordinates;
        string NextStepPromoPrefabPath = "Images/NextStep/Prefab NextStep PopUp";

        /// <summary>
        /// Side of each square corner area in pixels, 15% of the screen height when the page object
        /// is created; on a 1080-pixel-high screen that is 162.
        /// </summary>
        int debugAreaWidth = (int)(UnityEngine.Screen.height * 0.15f); // debug areas to 4 corners of screen


        protected override void Start()
        {
            base.Start();

            // Flips the stored option first, so UpdatedMusic, which reads AppOptions, picks up the
            // new state.
            UIEventListener.Get(MusicButton.gameObject).onClick += go =>
                {
                    AppOptions.PlayBackgroundSound = !AppOptions.PlayBackgroundSound;
                    UpdatedMusic();
                };

            TuneExternalButtons();



            //background init        
            if(Background.mainTexture == null)
            {           
                // A texture already set on the widget is kept; the resource at BackgroundPath is
                // loaded only when none is assigned.
                Background.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>(BackgroundPath);
            }
        }

        /// <summary>
        /// The checks run in order. A full version hides only the full-version button. With
        /// external links off, all four buttons are hidden and the method returns before any
        /// handler is attached. Otherwise, while Passed3Hours is false, all four are hidden for
        /// every build except the one named in the check, yet the handlers below are still
        /// attached.
        /// </summary>
        private void TuneExternalButtons()
        {
            if (EntryPointBase.Current.IsFullVersion)
            {
                FullVersionButton.gameObject.SetActive(false);
            }

            if (!EntryPointBase.Current.ShowExternalLinks)
            {
                FullVersionButton.gameObject.SetActive(false);
                RateUsButton.gameObject.SetActive(false);
                NextStepButton.gameObject.SetActive(false);
                MoreGamesButton.SetActive(false);
                return;
            }

            if (!((Application)EntryPointBase.Current).Passed3Hours && !EntryPointBase.Current.BuildName.Equals("amazonUnderground"))
            {
                FullVersionButton.gameObject.SetActive(false);
                RateUsButton.gameObject.SetActive(false);
                NextStepButton.gameObject.SetActive(false);
                MoreGamesButton.SetActive(false);
            }

            FullVersionButton.Click += (sender, args) =>
                {
                    ((Application)EntryPointBase.Current).ShowFullVersionPromo(this);
                };

            RateUsButton.Click += (sender, args) =>
                {
                    new NativePluginFactory().GetNativePlugin().RateThisApp();
                    // Deactivating and reactivating the button's GameObject makes Unity run the
                    // OnDisable and OnEnable callbacks of its components after the rating request.
                    RateUsButton.gameObject.SetActive(false);
                    RateUsButton.gameObject.SetActive(true);
                };

            NextStepButton.Click += (sender, args) => 
                {
                    ShowNextStepPromo();
                };
                      
        }

		/// <summary>
		/// Builds the next-step popup from its prefab. The yes button opens another app for the
		/// "reading" group, preferring the free-version id and falling back to the full-version id
		/// when that is null or empty, then navigates back. The cross button only navigates back.
		/// </summary>
		private void ShowNextStepPromo()
		{
			SimpleImagePopUpBase promo = CreateSimpleImagePopUp(EntryPointBase.ResourcesLoader.Load<GameObject>(NextStepPromoPrefabPath));
			
			UITexture yesTexture = promo.YesButton.GetComponent<UITexture>();
			// Fallback textures are loaded only for buttons whose prefab leaves mainTexture empty.
			if (yesTexture.mainTexture == null) {
				yesTexture.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/NextStep/ButtonOk");
			}
			
			UITexture cancelTexture = promo.CancelCrossButton.GetComponent<UITexture>();
			if (cancelTexture.mainTexture == null) {
				cancelTexture.mainTexture = EntryPointBase.ResourcesLoader.Load<Texture>("Images/NextStep/CancelCross");
			}
			
			promo.YesButton.Click += (o, eventArgs) => {
				string group = "reading";
				string appIdForIpad = AppData.GetFreeVersionId(group);
				if (string.IsNullOrEmpty(appIdForIpad)) {
					appIdForIpad = AppData.GetFullVersionId(group);
				}
				
				new NativePluginFactory().GetNativePlugin().ShowOtherApp(appIdForIpad);
				EntryPointBase.NavigationController.GoBack();
			};
			
			// On close, whatever textures the two buttons hold are passed to the loader's Unload,
			// whether they came from the prefab or from the loads above.
			promo.ClosedEvent += () => {
				EntryPointBase.ResourcesLoader.Unload(yesTexture.mainTexture);
				EntryPointBase.ResourcesLoader.Unload(cancelTexture.mainTexture);
			};
			
			promo.CancelCrossButton.Click += (sender, args) => EntryPointBase.NavigationController.GoBack();

		}

        /// <summary>
        /// Sets the shown sprite and also the normal and pressed names, so later presses keep the
        /// matching on or off look. Turning sound on also starts the background music and switches
        /// it to its loud level.
        /// </summary>
        private void UpdatedMusic()
        {
            if (AppOptions.PlayBackgroundSound)
            {
                MusicButton.TargetUiSprite.spriteName = "sound_on_normal";
                MusicButton.PressedSpriteName = "sound_on_pressed";
                MusicButton.NormalSpriteName = "sound_on_normal";

                Application.AppMediaPlayer.PlayBackgroundMusic();
                Application.AppMediaPlayer.BackgroundMusicMakeLoud();
            }
            else
            {
                MusicButton.TargetUiSprite.spriteName = "sound_off_normal";
                MusicButton.PressedSpriteName = "sound_off_pressed";
                MusicButton.NormalSpriteName = "sound_off_normal";

                Application.AppMediaPlayer.StopBackgroundMusic();
            }
        }

        /// <summary>
        /// Runs on each navigation to this page, so coming back from another page restores the
        /// music state and stops the park ambience.
        /// </summary>
        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            UpdatedMusic();
            Application.AppMediaPlayer.StopParkAmbience();
        }

        /// <summary>
        /// Reads UIProgressBar.current, so it only has a value while NGUI has set that field, as
        /// during a slider's change notification. The volume maps the slider's 0 to 1 value onto
        /// 0.02 to 0.3, and the label reverses that mapping to show the slider position itself: a
        /// value of 0.5 gives a volume of 0.16 and a label of about 50%.
        /// </summary>
        public void SetBackgroundMusicVolume()
        {
            var newVolume = 0.02f + UIProgressBar.current.value * (0.3f - 0.02f);
            Percentage.text = (((newVolume - 0.02) / 0.28)).ToString("P0");
        }

        void EnableCheatButtons()
        {
            EntryPointBase.MediaPlayer.PlaySound("shared/click1");
            Application.IsDebugMode = true;
        }

        /// <summary>
        /// On devices the gesture is four touches held at once, one in each screen corner. In the
        /// editor a single left click in the first rectangle is enough, and that rectangle is the
        /// bottom-left corner. The check runs every frame, so debug mode is set again on each frame
        /// the touches stay in place.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            //Added cheat corner buttons to activate debug buttons.
            if (UnityEngine.Application.isMobilePlatform)
            {
		        // Exactly four simultaneous touches are required, and each corner rectangle must
		        // hold one of them.
		        if(UnityEngine.Input.touchCount == 4)
                {
                    bool allCornersPressed = true;
                    foreach (Rect corner in _cornerCoordinates)
                    {
                        if (!UnityEngine.Input.touches.Any(touch => corner.Contains(touch.position)))
                        {
                           allCornersPressed = false;
                        }
                    }

                    if(allCornersPressed)
                    {
                        EnableCheatButtons();
                    }
                }
            }
            else
            {
                if (UnityEngine.Application.isEditor)
                {
                    if (UnityEngine.Input.GetMouseButtonDown(0))
                    {
                        if (_cornerCoordinates[0].Contains(UnityEngine.Input.mousePosition))
                        {
                            EnableCheatButtons();
                        }
                    }
                }
                
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Rectangles are in screen pixels with the origin at the bottom left, listed as
            // bottom-left, top-left, top-right and bottom-right; Update relies on the first one
            // being the bottom-left corner for the editor click.
            _cornerCoordinates = new List<Rect>{new Rect(
                                                0, 
                                                0, 
                                                debugAreaWidth, 
                                                debugAreaWidth)
                                       ,  new Rect(
                                               0, 
                                               UnityEngine.Screen.height - debugAreaWidth,
                                               debugAreaWidth, 
                                               debugAreaWidth)
                                       ,  new Rect(
                                               UnityEngine.Screen.width - debugAreaWidth, 
                                               UnityEngine.Screen.height - debugAreaWidth,
                                               debugAreaWidth, 
                                               debugAreaWidth)
                                       ,  new Rect(
                                               UnityEngine.Screen.width - debugAreaWidth,
                                               0,
                                               debugAreaWidth, 
                                               debugAreaWidth) };
        }
    }
}
