using Assets.FenvilorLib.Unity3D.NGUI.MoreGames;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.Pages.ResourcesLoader;
using Assets.FenvilorLib.Unity3D.Popup;
using Assets.FenvilorLib.Unity3D.Sound;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Application
{
    /// <summary>
    /// The application's start: one per scene. On Awake it becomes <see cref="Current"/> and creates the
    /// navigation controller, the media player and the resources loader; on Start it shows
    /// <see cref="StartPage"/>. A new entry point replaces every static of the previous one.
    /// </summary>
    public abstract class EntryPointBase : MonoBehaviour
    {
        #region Nested types

        /// <summary>
        /// Where the application's assets come from.
        /// </summary>
        public enum ResourcesLoadType
        {
            Resources = 0,
            Bytes = 1,
            StreamingAssets = 2,
        }

        /// <summary>
        /// Which page a navigation shows while the next page loads.
        /// </summary>
        public enum LoadPage
        {
            None = 0,
            LoadingPage = 1,
        }

        #endregion

        #region Inspector fields

        /// <summary>The page shown when the application starts.</summary>
        public PageBase StartPage;

        /// <summary>Where assets are loaded from; picks the type of <see cref="ResourcesLoader"/>.</summary>
        public ResourcesLoadType LoadType = ResourcesLoadType.Resources;

        /// <summary>Whether links out of the application (store, rating, other apps) are shown.</summary>
        public bool ShowExternalLinks = true;

        /// <summary>Name of the build flavour (store).</summary>
        public string BuildName = "";

        /// <summary>Template of the more-games list; it carries a <see cref="UIMoreGames"/>.</summary>
        public GameObject MoreGamesPrefab;

        /// <summary>Store product id of the full version.</summary>
        public string FullVersionProductId = "full_version";

        /// <summary>Whether Escape goes back one page.</summary>
        public bool BackNavigationByEscape = true;

        #endregion

        #region Static properties

        /// <summary>The running entry point.</summary>
        public static EntryPointBase Current { get; private set; }

        /// <summary>The page stack of the running entry point.</summary>
        public static NavigationControllerBase NavigationController { get; private set; }

        /// <summary>The sound player of the running entry point.</summary>
        public static MediaPlayer MediaPlayer { get; private set; }

        /// <summary>The asset loader of the running entry point, chosen by <see cref="LoadType"/>.</summary>
        public static ResourcesLoaderBase ResourcesLoader { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Whether the full version was bought: asks the store; no setting can make it true.
        /// </summary>
        public bool IsFullVersion
        {
            get { return Device.Store.IsPurchased(FullVersionProductId); }
        }

        /// <summary>Shows the promo notifications (on the game selection page).</summary>
        public NotifyManager PromoNotifyManager { get; private set; }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// Becomes <see cref="Current"/> and creates the navigation controller, the media player, the resources
        /// loader and the promo notify manager. Subclasses that override it call base first.
        /// </summary>
        protected virtual void Awake()
        {
            Current = this;
            NavigationController = gameObject.AddComponent<CurtainsNavigationController>();
            MediaPlayer = CreateMediaPlayer();
            ResourcesLoader = LoadType == ResourcesLoadType.StreamingAssets
                ? new ResourcesLoaderStreamingAssets()
                : new ResourcesLoaderBase();
            PromoNotifyManager = new NotifyManager();
            if (MoreGamesPrefab == null)
            {
                MoreGamesPrefab = new GameObject("MoreGames");
                MoreGamesPrefab.transform.parent = transform;
            }
            if (MoreGamesPrefab.GetComponent<UIMoreGames>() == null)
            {
                MoreGamesPrefab.AddComponent<UIMoreGames>();
            }
            // A prefab is a template, not a live object of the scene.
            MoreGamesPrefab.SetActive(false);
        }

        /// <summary>
        /// Shows the start page. Subclasses that override it call base.
        /// </summary>
        protected virtual void Start()
        {
            if (StartPage != null)
            {
                NavigationController.NavitageTo(StartPage);
            }
        }

        /// <summary>
        /// Clears the statics when the running entry point goes away.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (Current != this)
            {
                return;
            }
            Current = null;
            NavigationController = null;
            MediaPlayer = null;
            ResourcesLoader = null;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Creates the media player; the default adds a <see cref="Sound.MediaPlayer"/> to this object.
        /// </summary>
        protected virtual MediaPlayer CreateMediaPlayer()
        {
            return gameObject.AddComponent<MediaPlayer>();
        }

        #endregion
    }
}
