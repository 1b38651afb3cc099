using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Popup
{
    /// <summary>
    /// Shows notification popups (promos) over the shown page, one after another, each once per run. The
    /// popups are the prefabs at <see cref="PopUpPrefabPaths"/>; both buttons of a popup close it.
    /// </summary>
    public class NotifyManager
    {
        #region Fields

        /// <summary>Resource paths of the popup prefabs to show, in order. Empty by default.</summary>
        public readonly List<string> PopUpPrefabPaths = new List<string>();

        private int _shownCount;

        #endregion

        #region Properties

        /// <summary>
        /// Whether a popup is on top of the navigation stack.
        /// </summary>
        public static bool PopUpIsShowing
        {
            get
            {
                var navigation = EntryPointBase.NavigationController;
                return navigation != null && navigation.ActivPage() is SimpleImagePopUpBase;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the next popup not shown yet, unless a popup is already showing; the rest follow as each one
        /// closes.
        /// </summary>
        public void ShowPopUps()
        {
            var navigation = EntryPointBase.NavigationController;
            if (navigation == null || PopUpIsShowing || _shownCount >= PopUpPrefabPaths.Count)
            {
                return;
            }
            var page = navigation.ActivPage();
            if (page == null)
            {
                return;
            }
            var path = PopUpPrefabPaths[_shownCount];
            _shownCount++;
            var popup = page.CreateSimpleImagePopUp(EntryPointBase.ResourcesLoader.Load<GameObject>(path));
            popup.YesButton.Click += (sender, args) => EntryPointBase.NavigationController.GoBack();
            popup.CancelCrossButton.Click += (sender, args) => EntryPointBase.NavigationController.GoBack();
            popup.ClosedEvent += ShowPopUps;
        }

        #endregion
    }
}
