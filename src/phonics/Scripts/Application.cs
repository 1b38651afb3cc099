using System;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Sound;
using phonics.Scripts.DataStorage;
using phonics.Scripts.Pages;
using UnityEngine;

namespace phonics.Scripts
{
    /// <summary>
    /// The game's entry point: FenvilorLib's EntryPointBase with the game's media player, options,
    /// debug mode, the two letter cubes, the decorating page and the full version promo.
    /// </summary>
    public class Application : EntryPointBase
    {
        #region Inspector fields
        /// <summary>
        /// The letter cube of learn sounds.
        /// </summary>
        public Cube3D CubeForActivity1;

        /// <summary>
        /// The letter cube of build letter blocks.
        /// </summary>
        public Cube3D CubeForActivity2;

        /// <summary>
        /// Where a won sticker is placed on the float.
        /// </summary>
        public DecoratingPlatformPage DecoratingPlatformPage;

        /// <summary>
        /// The popup prefab (a SimpleImagePopUpBase) offering the full version.
        /// </summary>
        public string FullVersionPromoPrefabPath = "Images/FullVersion/Prefab FullVersion PopUp";

        /// <summary>
        /// Largest pointer travel, in pixels at InitScreenSize, that still counts as a tap.
        /// </summary>
        public float ClickThreshold = 40f;
        #endregion

        #region Fields
        private static readonly TimeSpan PromoDelay = TimeSpan.FromHours(3);
        private static AppOptions _appOptions;
        #endregion

        #region Static properties
        /// <summary>
        /// The entry point's media player, as the game's player.
        /// </summary>
        public static AppMediaPlayer AppMediaPlayer
        {
            get { return (AppMediaPlayer)MediaPlayer; }
        }

        /// <summary>
        /// The game's options, kept in PlayerPrefs.
        /// </summary>
        public static AppOptions AppOptions
        {
            get
            {
                if (_appOptions == null)
                {
                    _appOptions = new AppOptions();
                }
                return _appOptions;
            }
        }

        /// <summary>
        /// Turned on from the start menu's corner; game pages then show a "Win" button.
        /// </summary>
        public static bool IsDebugMode { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// The screen size when the game started.
        /// </summary>
        public Vector2 InitScreenSize { get; private set; }

        /// <summary>
        /// The tap threshold for InitScreenSize; callers scale it to the current width.
        /// </summary>
        public float InitClickThreshold
        {
            get { return ClickThreshold; }
        }

        /// <summary>
        /// True three hours after the first start of the game (kept in the options).
        /// </summary>
        public bool Passed3Hours
        {
            get
            {
                var firstStart = AppOptions.FirstStartTime;
                return firstStart != DateTime.MinValue && DateTime.UtcNow - firstStart >= PromoDelay;
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// Shows the full version offer over the page. Its buy button asks the store, which in
        /// this build never completes a purchase, so the game stays the lite version; either
        /// button closes the offer.
        /// </summary>
        public void ShowFullVersionPromo(PageBase fromPage)
        {
            var promo = fromPage.CreateSimpleImagePopUp(ResourcesLoader.Load<GameObject>(FullVersionPromoPrefabPath));
            promo.YesButton.Click += (sender, args) =>
            {
                Device.Store.Purchase(FullVersionProductId);
                NavigationController.GoBack();
            };
            promo.CancelCrossButton.Click += (sender, args) => NavigationController.GoBack();
        }

        /// <summary>
        /// Opens the decorating page at once (the caller then edits the page history).
        /// </summary>
        public void GoToDecorationPage()
        {
            NavigationController.NavitageTo(DecoratingPlatformPage);
        }
        #endregion

        #region EntryPointBase
        /// <summary>
        /// Sets up the entry point, notes the screen size and, on the very first start, the time
        /// from which the three hours count.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            InitScreenSize = new Vector2(Screen.width, Screen.height);
            if (AppOptions.FirstStartTime == DateTime.MinValue)
            {
                AppOptions.FirstStartTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// When assets come from the streaming assets, the scene's StreamingAssetsLoader loads the
        /// start page's bundles and then follows the navigation; then the start page is shown.
        /// </summary>
        protected override void Start()
        {
            if (LoadType == ResourcesLoadType.StreamingAssets)
            {
                FindObjectOfType<StreamingAssetsLoader>().Init();
            }
            base.Start();
        }

        protected override MediaPlayer CreateMediaPlayer()
        {
            return gameObject.AddComponent<AppMediaPlayer>();
        }
        #endregion
    }
}
