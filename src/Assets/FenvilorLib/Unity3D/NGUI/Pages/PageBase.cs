using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Popup;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.Pages
{
    /// <summary>
    /// A page of the application: a scene object shown and hidden by the navigation controller, which calls
    /// OnNavigatedTo / OnNavigatedToCompleted when it is entered and OnNavigatedFrom /
    /// OnNavigatedFromCompleted when it is left. Escape goes back while the page is on top.
    /// </summary>
    public class PageBase : MonoBehaviour
    {
        #region MonoBehaviour

        /// <summary>Unity Awake; subclasses call base.</summary>
        protected virtual void Awake()
        {
        }

        /// <summary>Unity Start (after the first OnNavigatedTo); subclasses call base.</summary>
        protected virtual void Start()
        {
        }

        /// <summary>
        /// Goes back on Escape when the entry point allows back navigation by Escape and this page is on top
        /// of the stack (once per frame, whatever page handles it).
        /// </summary>
        protected virtual void Update()
        {
            if (!UnityEngine.Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }
            var entryPoint = EntryPointBase.Current;
            var navigation = EntryPointBase.NavigationController;
            if (entryPoint == null || navigation == null || !entryPoint.BackNavigationByEscape)
            {
                return;
            }
            if (navigation.ActivPage() != this || navigation.NavigatedThisFrame)
            {
                return;
            }
            navigation.GoBack();
        }

        /// <summary>Unity OnDestroy.</summary>
        protected virtual void OnDestroy()
        {
        }

        #endregion

        #region Navigation

        /// <summary>Called when the page is entered, right after it is shown.</summary>
        public virtual void OnNavigatedTo(object arg)
        {
        }

        /// <summary>Called when the transition into the page has ended.</summary>
        public virtual void OnNavigatedToCompleted()
        {
        }

        /// <summary>Called when the page is about to be left, before it is hidden.</summary>
        public virtual void OnNavigatedFrom()
        {
        }

        /// <summary>Called when the transition out of the page has ended.</summary>
        public virtual void OnNavigatedFromCompleted()
        {
        }

        #endregion

        #region Popups

        /// <summary>
        /// Shows a popup made from the prefab over this page and puts it on the navigation stack; going back
        /// closes it.
        /// </summary>
        public SimpleImagePopUpBase CreateSimpleImagePopUp(GameObject prefab)
        {
            var popupObject = NGUITools.AddChild(gameObject, prefab);
            popupObject.SetActive(true);
            var popup = popupObject.GetComponent<SimpleImagePopUpBase>();
            if (popup == null)
            {
                popup = popupObject.AddComponent<SimpleImagePopUpBase>();
            }
            EntryPointBase.NavigationController.ShowPopUp(popup);
            return popup;
        }

        #endregion
    }
}
