using System;
using Assets.FenvilorLib.Unity3D.Pages;

namespace Assets.FenvilorLib.Unity3D.NGUI.Pages
{
    /// <summary>
    /// Navigation controller that closes a curtain over the page switch; the switch is where the assets of the
    /// page being left are unloaded and those of the page being entered are loaded, through
    /// <see cref="OnUnloadPage"/> and then <see cref="OnLoadPage"/>.
    /// </summary>
    public class CurtainsNavigationController : NavigationControllerBase
    {
        #region Fields

        /// <summary>
        /// Called with (page being left, page being entered) on every navigation except the first page.
        /// </summary>
        public Action<PageBase, PageBase> OnLoadPage;

        /// <summary>
        /// Called with (page being left, page being entered or null) on every navigation except the first
        /// page, before <see cref="OnLoadPage"/>.
        /// </summary>
        public Action<PageBase, PageBase> OnUnloadPage;

        #endregion

        #region Protected methods

        /// <summary>
        /// Unloads the old page's assets, then loads the new page's.
        /// </summary>
        protected override void OnPagesSwitching(PageBase current, PageBase next)
        {
            if (OnUnloadPage != null)
            {
                OnUnloadPage(current, next);
            }
            if (OnLoadPage != null)
            {
                OnLoadPage(current, next);
            }
        }

        #endregion
    }
}
