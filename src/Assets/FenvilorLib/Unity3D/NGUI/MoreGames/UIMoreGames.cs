using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Layout;
using Assets.FenvilorLib.Unity3D.MoreGames;
using Assets.FenvilorLib.Unity3D.NativePlugins;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.NGUI.MoreGames
{
    /// <summary>
    /// The list of the maker's other apps, one button each (named after the app's id, labelled with its
    /// name); a click opens the app's store page through the native plug-in while the list listens.
    /// </summary>
    public class UIMoreGames : MonoBehaviour
    {
        #region Fields

        /// <summary>Distance between button centres, in screen pixels.</summary>
        public float ButtonSpacing = 140f;

        /// <summary>Button width, in screen pixels.</summary>
        public int ButtonWidth = 400;

        /// <summary>Button height, in screen pixels.</summary>
        public int ButtonHeight = 120;

        private readonly List<GameObject> _buttons = new List<GameObject>();
        private bool _isListening;

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the list centred on the screen; with rebuild set, buttons made earlier are made again.
        /// </summary>
        public void Init(bool rebuild)
        {
            gameObject.SetActive(true);
            Stretch.PlaceInPixels(transform, Stretch.ScreenSize * 0.5f);
            if (rebuild)
            {
                foreach (var button in _buttons)
                {
                    Destroy(button);
                }
                _buttons.Clear();
            }
            if (_buttons.Count > 0)
            {
                return;
            }
            var apps = MoreGamesApp.LoadList();
            for (var i = 0; i < apps.Count; i++)
            {
                _buttons.Add(CreateButton(apps[i], ((apps.Count - 1) * 0.5f - i) * ButtonSpacing));
            }
        }

        /// <summary>
        /// Starts listening to the buttons.
        /// </summary>
        public void EnableForCustomLoading()
        {
            _isListening = true;
        }

        /// <summary>
        /// Stops listening to the buttons.
        /// </summary>
        public void DisableForCustomLoading()
        {
            _isListening = false;
        }

        #endregion

        #region Private methods

        private GameObject CreateButton(MoreGamesApp app, float y)
        {
            var buttonObject = new GameObject(app.Id);
            buttonObject.transform.parent = transform;
            buttonObject.transform.localPosition = new Vector3(0f, y, 0f);
            buttonObject.transform.localScale = Vector3.one;
            var label = buttonObject.AddComponent<UILabel>();
            label.text = app.Name;
            label.width = ButtonWidth;
            label.height = ButtonHeight;
            label.depth = 10;
            var buttonCollider = buttonObject.AddComponent<BoxCollider>();
            buttonCollider.size = new Vector3(ButtonWidth, ButtonHeight, 0f);
            var appId = app.Id;
            buttonObject.AddComponent<UIButtonSimple>().Click += (sender, args) =>
            {
                if (_isListening)
                {
                    new NativePluginFactory().GetNativePlugin().ShowOtherApp(appId);
                }
            };
            return buttonObject;
        }

        #endregion
    }
}
