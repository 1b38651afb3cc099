/*
 * Base page for activities that count passed levels against the tasks manager's question count and
 * show them as stars on a progress bar. On the first navigation it calls InitPage once, which
 * subclasses extend; every navigation then rescales, redraws the bar, re-enables the nav buttons,
 * resets a completed cycle and registers the service buttons. Subclasses report progress through
 * IncreasePassedLevelCount and AnimateUpdateProgressBar, and use LockAndUnlockRepeatButton to
 * block the repeat button while a voice plays. SetTasksManager must run before the first
 * OnNavigatedTo, because all of these go through GetTasksManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Async;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.NGUI.Layout;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using Assets.FenvilorLib.Unity3D.Pages;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages
{
    public abstract class RewardablePageBase : PageBase, IModule
    {
        /// <summary>
        /// When true, InitPage sets the bar's item count to the tasks manager's question count.
        /// </summary>
        [SerializeField]
        private bool AutoAdjustProgressBar = true;

        public Scaler                                   Scaler;
        public UIWidget                                 HomeButton;
        public ProgressBar                              ProgressBar;
        public GameObject                               NextButton;
        public GameObject                               PrevButton;
        /// <summary>
        /// Loaded in InitPage and written back through the tasks manager on every change.
        /// </summary>
        public int                                      PassedLevelsCount;

        /// <summary>
        /// Created anew by each progress update to run its callback after 1.28 s; OnNavigatedFrom
        /// destroys the one held here.
        /// </summary>
        private DispatcherTimer                         _newStarDispatcherTimer;
        /// <summary>
        /// At most one is kept at a time; it re-enables the repeat button when its interval ends.
        /// </summary>
        private DispatcherTimer                         _voiceEndDispatcherTimer;
        private bool                                    _isPageInited;

        /// <summary>
        /// Subclasses that override this to false make the progress methods skip the bar.
        /// </summary>
        public virtual bool CanShowProgressBar
        {
            get
            {
                return true;
            }
        }

        public abstract void SetTasksManager(TasksManagerBase tasksManager);
        public abstract RewardablePageTasksManager GetTasksManager();

        private void OnGUI()
        {
            // Debug builds show a "Win" button centered at the top; on a 1920×1080 screen it is
            // 192×108 px at x = 864. It finishes the game and attempts a decoration reward.
            if (Application.IsDebugMode)
            {
                var style = new GUIStyle("button") { fontSize = (int)(0.06f * Screen.height) };
                float scaledSize = 0.1f*Screen.width;
                if (GUI.Button(new Rect(0.5f*Screen.width - 0.5f*scaledSize, 0.0f*Screen.height, 0.1f*Screen.width, 0.1f*Screen.height), "Win", style))
                {
                    OnGameFinish();
                    RewardsDataManager.Instance.TryWinDecoration(GetType());
                }
            }
        }

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            // InitPage must run before anything below that reads PassedLevelsCount or the bar's
            // item count.
            if (!_isPageInited)
            {
                _isPageInited = true;
                InitPage();
            }
            if (Scaler != null)
                Scaler.Scale();
            if (CanShowProgressBar)
                ProgressBar.DrawProgressItems();
            MakeNavigationButtonsColorful();
            // A finished cycle is cleared on arrival; for example, with 5 questions, a count of 10
            // is reset to 0 so the bar starts empty.
            if (IsCycleFinished())
                ResetPassedLevels();
            UpdateProgressBar();
            SetServiceButtons();
        }

        public virtual void SetServiceButtons()
        {
            // Next and Prev are registered only when both exist; otherwise only Home is
            // registered. The repeat button is always placed bottom-left and calls RepeatTask.
            if (NextButton != null && PrevButton != null)
            {
                GetTasksManager().SetNavigationButtons(new []{NextButton.gameObject, PrevButton.gameObject, HomeButton.gameObject}, gameObject.scene, Position.LeftTop);
            }
            else
            {
                GetTasksManager().SetNavigationButtons(new[] { HomeButton.gameObject }, gameObject.scene, Position.LeftTop);
            }
            GetTasksManager().SetRepeatAssignmentButton(null, RepeatTask, gameObject.scene, Position.LeftBottom);
        }

        /// <summary>
        /// Does nothing by default; pages with a replayable prompt override it.
        /// </summary>
        protected virtual void RepeatTask()
        {
           
        }

        protected virtual void InitPage()
        {
            GetTasksManager().SetPageBase(this);
            PassedLevelsCount = GetTasksManager().GetPassedLevelsCount();
            if(CanShowProgressBar && AutoAdjustProgressBar)
                ProgressBar.ItemsCount = GetTasksManager().QuestionsCount();
        }

        /// <summary>
        /// True at every nonzero multiple of the question count; for example, with 5 questions, 5
        /// and 10 are true, while 0 and 7 are false.
        /// </summary>
        public bool IsCycleFinished()
        {
            return PassedLevelsCount%GetTasksManager().QuestionsCount() == 0 && PassedLevelsCount > 0;
        }

        public override void OnNavigatedFrom()
        {
            Destroy(_newStarDispatcherTimer);
            base.OnNavigatedFrom();
        }

        protected void ResetPassedLevels()
        {
            PassedLevelsCount = 0;
            GetTasksManager().SavePassedLevelsCount(PassedLevelsCount);
        }

        public void IncreasePassedLevelCount()
        {
            PassedLevelsCount++;
            GetTasksManager().SavePassedLevelsCount(PassedLevelsCount);
            
            // Resets to 0 at Int32.MaxValue so the next increment cannot overflow.
            if(PassedLevelsCount == Int32.MaxValue)
                ResetPassedLevels();

        }

        public bool NeedShowAchivement()
        {            
            return GetTasksManager().NeedShowAchivement();
        }

        public void OnGameFinish()
        {
            GetTasksManager().OnGameFinish();
        }

        public void ShowAchievement()
        {
            StartCoroutine(ShowRewardsAfterDelay());
        }

        private IEnumerator ShowRewardsAfterDelay()
        {
            // Waits 1.5 s of scaled time, opens the decoration page, then removes the page-stack
            // entry second from the top and decrements the current index.
            yield return new WaitForSeconds(1.5f);
            ((Application)EntryPointBase.Current).GoToDecorationPage();
            NavigationControllerBase.Pages.RemoveAt(NavigationControllerBase.Pages.Count - 2);
            NavigationControllerBase.CurrentPageIndex--;
        }

        protected void MakeNavigationButtonsColorful()
        {
            // Re-enables the colliders so the buttons respond again after
            // MakeNavigationButtonsGray. HomeButton must be a UISprite for the cast to succeed.
            HomeButton.GetComponent<Collider>().enabled               = true;
            ((UISprite) HomeButton).spriteName                          = "home_normal";
            HomeButton.alpha                                          = 1;
            if (NextButton != null)
            {
                NextButton.GetComponent<BoxCollider>().enabled          = true;
                NextButton.GetComponent<UISprite>().alpha               = 1;
                NextButton.GetComponent<UISprite>().spriteName          = "next_normal";
            }
            if (PrevButton != null)
            {
                PrevButton.GetComponent<BoxCollider>().enabled          = true;
                PrevButton.GetComponent<UISprite>().alpha               = 1;
                PrevButton.GetComponent<UISprite>().spriteName          = "prev_normal";
            }
        }

        public void MakeNavigationButtonsGray()
        {
            // Disabling the colliders makes the grey buttons untappable, not just dimmed to 0.8
            // alpha.
            HomeButton.GetComponent<Collider>().enabled               = false;
            ((UISprite) HomeButton).spriteName                          = "button_home_gray";
            HomeButton.alpha                                          = 0.8f;
            if (NextButton != null)
            {
                NextButton.GetComponent<BoxCollider>().enabled          = false;
                NextButton.GetComponent<UISprite>().alpha               = 0.8f;
                NextButton.GetComponent<UISprite>().spriteName          = "next_gray";
            }
            if (PrevButton != null)
            {
                PrevButton.GetComponent<BoxCollider>().enabled          = false;
                PrevButton.GetComponent<UISprite>().alpha               = 0.8f;
                PrevButton.GetComponent<UISprite>().spriteName          = "prev_gray";
            }
        }

        public void AnimateUpdateProgressBar(Action callback, TimeSpan delay)
        {
            // With no bar, the callback runs at once, so callers still advance.
            if (!CanShowProgressBar)
            {
                if(callback != null) callback();
                Debug.LogWarning("Progress bar is not assinged!", gameObject);
                return;
            }
            StartCoroutine(UpdateWithDelay(callback, true, delay));
        }

        /// <summary>
        /// A non-animated refresh with no callback, used on navigation.
        /// </summary>
        public void UpdateProgressBar()
        {
            if (!CanShowProgressBar)
            {
                Debug.LogError("Progress bar is not assinged!", gameObject);
                return;
            }
            StartCoroutine(UpdateWithDelay(null, false, TimeSpan.Zero));
        }

        private IEnumerator UpdateWithDelay(Action callback, bool animateNewStars, TimeSpan delay)
        {
            // The delay uses WaitForSeconds, so it is measured in scaled time and stalls while
            // Time.timeScale is 0.
            yield return new WaitForSeconds((float)delay.TotalSeconds);
            float percentage;
            // A finished cycle shows a full bar instead of the 0 the modulo would give; for
            // example, with 5 questions, 7 passed gives 2/5 = 0.4.
            if (IsCycleFinished())
            {
                percentage = 1f;
            }
            else
            {
                float quantity = GetTasksManager().QuestionsCount();
                float passedLevels = PassedLevelsCount % GetTasksManager().QuestionsCount();
                percentage = passedLevels / quantity;
            }
            ProgressBar.FillProgress(percentage, animateNewStars);
            // The callback is deferred 1.28 s after the fill starts.
            _newStarDispatcherTimer = gameObject.AddComponent<DispatcherTimer>();
            _newStarDispatcherTimer.Interval = TimeSpan.FromSeconds(1.28);
            _newStarDispatcherTimer.Begin();
            _newStarDispatcherTimer.Tick += delegate
            {
                if (callback != null)
                    callback();

            };
        }

        protected void LockAndUnlockRepeatButton(params string[] soundNames)
        {
            // Each sound adds its length plus a 500 ms gap, and the final gap is removed; for
            // example, 1200 ms and 800 ms give 2500 ms. With no names, the total is −500 ms.
            double delayDuration = 0;
            foreach (string soundName in soundNames)
            {
                delayDuration += EntryPointBase.MediaPlayer.GetSoundDuration(soundName).TotalMilliseconds + 500;
            }
            delayDuration -= 500;
            LockAndUnlockRepeatButton(TimeSpan.FromMilliseconds(delayDuration));
        }

        protected void LockAndUnlockRepeatButton(TimeSpan lockingDuration)
        {
            GetTasksManager().RepeatAssignmentInteractable = false;
            // Replacing the previous timer means only the latest lock's end re-enables the button.
            if (_voiceEndDispatcherTimer != null)
                Destroy(_voiceEndDispatcherTimer);
            _voiceEndDispatcherTimer = gameObject.AddComponent<DispatcherTimer>();
            _voiceEndDispatcherTimer.DestroyOnDisable = true;
            _voiceEndDispatcherTimer.Interval = lockingDuration;
            _voiceEndDispatcherTimer.Tick += delegate
            {
                GetTasksManager().RepeatAssignmentInteractable = true;
            };
            _voiceEndDispatcherTimer.Begin();
        }

        /// <summary>
        /// Locks the button indefinitely; only a later LockAndUnlockRepeatButton call unlocks it.
        /// </summary>
        protected void LockRepeatButton()
        {
            GetTasksManager().RepeatAssignmentInteractable = false;
            if (_voiceEndDispatcherTimer != null)
                Destroy(_voiceEndDispatcherTimer);
        }

    }
}
