using System;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.FenvilorLib.Unity3D.Modulario
{
    /// <summary>
    /// Drives one exercise on its page. Wires the page's home button (back) and repeat button, or creates
    /// them at a screen corner when the exercise runs as a module, and tells the module host through
    /// <see cref="ExerciseCompleted"/> when the exercise is done.
    /// </summary>
    public abstract class TasksManagerBase : ScriptableObject
    {
        #region Fields

        /// <summary>Side of a created button, in screen pixels.</summary>
        public const int ButtonSize = 100;

        /// <summary>Distance of a created button's centre from the screen edges, in screen pixels.</summary>
        public const int ButtonMargin = 70;

        private readonly List<GameObject> _wiredButtons = new List<GameObject>();
        private GameObject _homeButton;
        private GameObject _repeatButton;
        private Action _repeatAction;
        private bool _repeatAssignmentInteractable = true;

        #endregion

        #region Events

        /// <summary>
        /// Raised by <see cref="CompleteExercise"/>; the module host that loaded the exercise listens.
        /// </summary>
        public static event Action<TasksManagerBase> ExerciseCompleted;

        #endregion

        #region Properties

        /// <summary>The page the exercise runs on.</summary>
        public PageBase PageBase { get; private set; }

        /// <summary>
        /// Whether the repeat button reacts; a locked button is greyed out and ignores clicks.
        /// </summary>
        public bool RepeatAssignmentInteractable
        {
            get { return _repeatAssignmentInteractable; }
            set
            {
                _repeatAssignmentInteractable = value;
                ApplyRepeatInteractable();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the page the exercise runs on.
        /// </summary>
        public void SetPageBase(PageBase page)
        {
            PageBase = page;
        }

        /// <summary>
        /// Called when the game on the page is finished; by default the exercise is complete.
        /// </summary>
        public virtual void OnGameFinish()
        {
            CompleteExercise();
        }

        /// <summary>
        /// Takes the page's navigation buttons; the last one is the home button, which goes back.
        /// </summary>
        public virtual void SetNavigationButtons(GameObject[] navigationButtons, Scene scene, Position homeButtonPosition = Position.LeftTop)
        {
            if (navigationButtons == null || navigationButtons.Length == 0)
            {
                return;
            }
            var homeButton = navigationButtons[navigationButtons.Length - 1];
            if (homeButton != null)
            {
                Wire(homeButton, GoHome);
            }
        }

        /// <summary>
        /// Takes the page's repeat button (none when null), which runs the action when clicked.
        /// </summary>
        public virtual void SetRepeatAssignmentButton(GameObject existingButton, Action action, Scene scene, Position buttonPosition = Position.LeftBottom)
        {
            _repeatAction = action;
            if (existingButton == null)
            {
                return;
            }
            _repeatButton = existingButton;
            Wire(existingButton, RepeatAssignment);
            ApplyRepeatInteractable();
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Creates (once) a home button at the screen corner, which goes back.
        /// </summary>
        protected void InitHomeButton(Scene scene, Position homeButtonPosition)
        {
            if (_homeButton == null)
            {
                _homeButton = CreateButton("ModuleHomeButton", "home_normal", GoHome);
            }
            Place(_homeButton, homeButtonPosition);
        }

        /// <summary>
        /// Creates (once) a repeat button at the screen corner, which runs the action when clicked.
        /// </summary>
        protected void InitRepeatAssignmentButton(Action action, Scene scene, Position buttonPosition)
        {
            _repeatAction = action;
            if (_repeatButton == null)
            {
                _repeatButton = CreateButton("ModuleRepeatButton", "repeat_normal", RepeatAssignment);
            }
            Place(_repeatButton, buttonPosition);
            ApplyRepeatInteractable();
        }

        /// <summary>
        /// Ends the exercise: tells the module host.
        /// </summary>
        protected void CompleteExercise()
        {
            if (ExerciseCompleted != null)
            {
                ExerciseCompleted(this);
            }
        }

        #endregion

        #region Private methods

        private void GoHome()
        {
            if (EntryPointBase.NavigationController != null)
            {
                EntryPointBase.NavigationController.GoBack();
            }
        }

        private void RepeatAssignment()
        {
            if (_repeatAssignmentInteractable && _repeatAction != null)
            {
                _repeatAction();
            }
        }

        /// <summary>
        /// Makes a clickable object run the action, once per object.
        /// </summary>
        private void Wire(GameObject button, Action action)
        {
            if (_wiredButtons.Contains(button))
            {
                return;
            }
            _wiredButtons.Add(button);
            var buttonSimple = button.GetComponent<UIButtonSimple>();
            if (buttonSimple == null)
            {
                buttonSimple = button.AddComponent<UIButtonSimple>();
            }
            buttonSimple.Click += (sender, args) => action();
        }

        /// <summary>
        /// A button object with a sprite and a collider, on the page (or at the scene root without one).
        /// </summary>
        private GameObject CreateButton(string buttonName, string spriteName, Action action)
        {
            var button = new GameObject(buttonName);
            if (PageBase != null)
            {
                button.transform.parent = PageBase.transform;
            }
            var sprite = button.AddComponent<UISprite>();
            sprite.spriteName = spriteName;
            sprite.width = ButtonSize;
            sprite.height = ButtonSize;
            sprite.depth = 50;
            var collider = button.AddComponent<BoxCollider>();
            collider.size = new Vector3(ButtonSize, ButtonSize, 0f);
            Wire(button, action);
            return button;
        }

        private static void Place(GameObject button, Position position)
        {
            button.SetActive(true);
            Stretch.PlaceInPixels(button.transform, CornerPoint(position));
        }

        /// <summary>
        /// Screen point (pixels from the bottom-left) of a button's centre at the given screen place.
        /// </summary>
        private static Vector2 CornerPoint(Position position)
        {
            float left = ButtonMargin;
            float right = Screen.width - ButtonMargin;
            float bottom = ButtonMargin;
            float top = Screen.height - ButtonMargin;
            float middle = Screen.height * 0.5f;
            switch (position)
            {
                case Position.RightTop:
                    return new Vector2(right, top);
                case Position.LeftBottom:
                    return new Vector2(left, bottom);
                case Position.RightBottom:
                    return new Vector2(right, bottom);
                case Position.LeftMiddle:
                    return new Vector2(left, middle);
                case Position.RightMiddle:
                    return new Vector2(right, middle);
                default:
                    return new Vector2(left, top);
            }
        }

        private void ApplyRepeatInteractable()
        {
            if (_repeatButton == null)
            {
                return;
            }
            var collider = _repeatButton.GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = _repeatAssignmentInteractable;
            }
            var sprite = _repeatButton.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.alpha = _repeatAssignmentInteractable ? 1f : 0.5f;
            }
        }

        #endregion
    }
}
