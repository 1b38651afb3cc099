using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Popup;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Pages
{
    /// <summary>
    /// The page stack. Pages are scene objects that are inactive until shown: navigating deactivates the page
    /// being left and activates the page being entered. The order of the calls is: OnNavigatedFrom (old page),
    /// then OnNavigatedTo(arg) (new page, before its Start on the first visit), and after the transition
    /// (<see cref="TransitionSeconds"/>) OnNavigatedFromCompleted (old page), then OnNavigatedToCompleted (new).
    /// Popups sit on the stack over their page, which stays shown; going back closes them.
    /// </summary>
    public class NavigationControllerBase : MonoBehaviour
    {
        #region Fields

        /// <summary>Duration of a page transition, in seconds of scaled time.</summary>
        public const float TransitionSeconds = 0.5f;

        private static List<PageBase> _pages = new List<PageBase>();

        private PageBase _leavingPage;
        private PageBase _enteringPage;
        private float _transitionLeft;
        private bool _isInTransition;

        #endregion

        #region Static properties

        /// <summary>
        /// The history: the shown page is the last entry, at <see cref="CurrentPageIndex"/>.
        /// </summary>
        public static List<PageBase> Pages
        {
            get { return _pages; }
        }

        /// <summary>
        /// Index of the shown page in <see cref="Pages"/>; whoever removes entries below it lowers it.
        /// </summary>
        public static int CurrentPageIndex { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Whether a navigation happened in this frame (so one Escape press goes back only once).
        /// </summary>
        internal bool NavigatedThisFrame { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows a page on top of the stack. Open popups are closed first.
        /// </summary>
        public void NavitageTo(PageBase page, object arg = null)
        {
            if (page == null)
            {
                return;
            }
            FinishTransition();
            while (ActivPage() is SimpleImagePopUpBase)
            {
                ClosePopUp();
            }
            var current = ActivPage();
            if (current != null)
            {
                current.OnNavigatedFrom();
                OnPagesSwitching(current, page);
            }
            Pages.Add(page);
            CurrentPageIndex = Pages.Count - 1;
            Switch(current, page, arg);
        }

        /// <summary>
        /// Closes the popup on top, or else goes back to the page below the shown one. The start page (nothing
        /// below) stays. The load page argument is accepted for the loading screen, which is not shown.
        /// </summary>
        public void GoBack(object arg = null, EntryPointBase.LoadPage loadPage = EntryPointBase.LoadPage.None)
        {
            FinishTransition();
            var current = ActivPage();
            if (current == null)
            {
                return;
            }
            if (current is SimpleImagePopUpBase)
            {
                ClosePopUp();
                return;
            }
            if (Pages.Count < 2)
            {
                return;
            }
            var previous = Pages[Pages.Count - 2];
            current.OnNavigatedFrom();
            OnPagesSwitching(current, previous);
            Pages.RemoveAt(Pages.Count - 1);
            CurrentPageIndex = Pages.Count - 1;
            Switch(current, previous, arg);
        }

        /// <summary>
        /// The page (or popup) on top of the stack, or null when nothing is shown.
        /// </summary>
        public PageBase ActivPage()
        {
            return Pages.Count > 0 ? Pages[Pages.Count - 1] : null;
        }

        /// <summary>
        /// Puts a popup on top of the stack over the shown page, which stays shown.
        /// </summary>
        public void ShowPopUp(SimpleImagePopUpBase popup)
        {
            FinishTransition();
            Pages.Add(popup);
            CurrentPageIndex = Pages.Count - 1;
            NavigatedThisFrame = true;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Called on every navigation except the first page, before the new page is shown; the next page is
        /// null when there is none.
        /// </summary>
        protected virtual void OnPagesSwitching(PageBase current, PageBase next)
        {
        }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// A new controller starts with an empty history (it replaces the one of an earlier entry point).
        /// </summary>
        protected virtual void Awake()
        {
            _pages = new List<PageBase>();
            CurrentPageIndex = -1;
        }

        private void Update()
        {
            if (!_isInTransition)
            {
                return;
            }
            _transitionLeft -= Time.deltaTime;
            if (_transitionLeft <= 0f)
            {
                FinishTransition();
            }
        }

        private void LateUpdate()
        {
            NavigatedThisFrame = false;
        }

        #endregion

        #region Private methods

        private void Switch(PageBase current, PageBase next, object arg)
        {
            if (current != null && current != next)
            {
                current.gameObject.SetActive(false);
            }
            next.gameObject.SetActive(true);
            next.OnNavigatedTo(arg);
            _leavingPage = current;
            _enteringPage = next;
            _transitionLeft = TransitionSeconds;
            _isInTransition = true;
            NavigatedThisFrame = true;
        }

        /// <summary>
        /// Ends a running transition at once: the Completed calls come before any further navigation.
        /// </summary>
        private void FinishTransition()
        {
            if (!_isInTransition)
            {
                return;
            }
            _isInTransition = false;
            var leaving = _leavingPage;
            var entering = _enteringPage;
            _leavingPage = null;
            _enteringPage = null;
            if (leaving != null)
            {
                leaving.OnNavigatedFromCompleted();
            }
            if (entering != null)
            {
                entering.OnNavigatedToCompleted();
            }
        }

        private void ClosePopUp()
        {
            var popup = (SimpleImagePopUpBase)ActivPage();
            Pages.RemoveAt(Pages.Count - 1);
            CurrentPageIndex = Pages.Count - 1;
            NavigatedThisFrame = true;
            popup.Close();
        }

        #endregion
    }
}
