/*
 * Coordinates the whack-a-mole page through two games, a letter time game and a word game. Init
 * builds both games and a reusable start timer, then prepares the answers, and StartFirstGame must
 * come after it. InitGame selects the current game and hides all mole activity. It then shows the
 * game's components after one delay and starts play after another. When the time game ends, the
 * word game takes over. When the word game ends, the round finishes only if NeedShowAchivement is
 * true. Letters come from a shuffled correct list that GetCorrectLetter cycles through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using Assets.FenvilorLib.Unity3D.Timer;
using UnityEngine;
using UnityEngine.SceneManagement;
using phonics.Scripts.StandardClasses;
using phonics.Scripts.Pages;
using phonics.Scripts.Pages.WackMole;

namespace phonics.Scripts.Pages
{
    [CreateAssetMenuAttribute(fileName = "WackMole", menuName = "Modulario/WackMole TasksManager", order = 15)]
    public class WackMoleTasksManager : RewardablePageTasksManager
    {
        public int Questions = 3;

        /// <summary>
        /// Subclasses invoke these delegates, so they must be set before those calls.
        /// </summary>
        public Action<string[]> LockAndUnlockRepeatButtonAction { protected get; set; }
        public Action LockRepeatButtonAction { protected get; set; }

        protected WakeMoleWordGame WakeMoleWordGame;
        protected WakeMoleTimeGame WakeMoleTimeGame;
        /// <summary>
        /// Replaced on every InitGame, and the previous instance is destroyed before a new one is
        /// added.
        /// </summary>
        private DispatcherTimer _initDelayTimer;
        private DispatcherTimer _startDelayTimer;
        private WackMoleGameBase _currentGame;
        /// <summary>
        /// Defaults to the five vowels; PrepareAnswersForTimeGame treats every other letter from a
        /// to z as wrong.
        /// </summary>
        protected List<string> CorrectLetters = new List<string> { "a", "e", "i", "o", "u", };
        protected int IndexCorrectLetter;
        protected List<string> _incorrectLetters;

        private string _correctLetter;
        private bool _isFirstTime = true;

        public override int QuestionsCount()
        {
            return Questions;
        }

        public virtual void Init(WackMolePage wackMolePage, DispatcherTimer reminderTimer)
        {
            WakeMoleWordGame = new WakeMoleWordGame(wackMolePage, OnWordGameFinish);
            WakeMoleTimeGame = new WakeMoleTimeGame(wackMolePage, reminderTimer, OnTimeGameFinish);

            _startDelayTimer = PageBase.gameObject.AddComponent<DispatcherTimer>();
            // Kept alive because InitGame reuses this one timer for every game.
            _startDelayTimer.DestroyOnDisable = false;
            _startDelayTimer.Tick += (sender, args) =>
            {
                StartGame();
            };
            PrepareAnswersForTimeGame();
        }

        protected virtual void PrepareAnswersForTimeGame()
        {
            _incorrectLetters = new List<string>();
            // With the vowel defaults, this yields the 21 other lowercase letters.
            for (int c = 'a'; c <= 'z'; c++)
            {
                if (!CorrectLetters.Contains(((char) c).ToString()))
                {
                    _incorrectLetters.Add(((char) c).ToString());
                }
            }
            // Shuffling happens after the wrong answers are derived, so the order changes but
            // membership does not. The index restarts at 0.
            CorrectLetters.Shuffle();
            IndexCorrectLetter = 0;
        }

        private void StartGame()
        {
            Debug.Log("start game!!!!!!");
            _currentGame.StartGame();
            _currentGame.StartMolesTimer();
            // Stops the shared start timer once play has begun.
            _startDelayTimer.Stop();
        }

        protected void InitGame(WackMoleGameBase game, TimeSpan initDelayTime, TimeSpan startGameDelayTime)
        {
            // Must be set before StopMolesActivities, which calls into _currentGame; on the first
            // call it would otherwise be null.
            _currentGame = game;
            StopMolesActivities();
            if (_initDelayTimer != null)
            {
                Destroy(_initDelayTimer);
            }
            _initDelayTimer = PageBase.gameObject.AddComponent<DispatcherTimer>();
            _initDelayTimer.Interval = initDelayTime;
            _initDelayTimer.Tick += (sender, args) =>
            {
                game.ShowGameConponents();
            };
            _initDelayTimer.Begin();
            // The single start timer is rearmed with the new delay. Its tick calls StartGame for
            // whatever _currentGame holds at that moment.
            _startDelayTimer.Interval = startGameDelayTime;
            _startDelayTimer.Begin();
        }

        /// <summary>
        /// Requires Init and a prior InitGame, because it touches both games and _currentGame.
        /// </summary>
        public void StopMolesActivities()
        {
            WakeMoleTimeGame.HideGameConponents();
            WakeMoleWordGame.HideGameConponents();
            _currentGame.StopMolesTimer();
            _currentGame.HideActiveMoles();
        }

        public WackMoleGameBase CurrentGame()
        {
            return _currentGame;
        }

        public virtual void OnTimeGameFinish()
        {
            // The word game's components appear after 5 s, and play starts after 9 s.
            InitGame(WakeMoleWordGame, TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(9));
        }

        public virtual void OnWordGameFinish()
        {
            // NeedShowAchivement defaults to the page's IsCycleFinished; if it is false, nothing
            // happens here.
            if (NeedShowAchivement())
            {
                OnGameFinish();
            }
        }

        public virtual void StartFirstGame()
        {
            // The time game's components show at once, and play starts 12 s later.
            InitGame(WakeMoleTimeGame, TimeSpan.Zero, TimeSpan.FromSeconds(12));
        }

        public string GetCorrectLetter()
        {
            // Cycles through the list: with five letters, index 6 reads 6 % 5 = 1, and the index
            // then becomes 7. The result is kept for PlayIntro.
            _correctLetter = CorrectLetters[IndexCorrectLetter%CorrectLetters.Count] + "";
            IndexCorrectLetter++;

            return _correctLetter;
        }

        public virtual void PlayIntro()
        {
            string intro;
            // Only the first call plays wam_1; later calls play wam_2.
            if (_isFirstTime)
            {
                _isFirstTime = false;
                intro = "WackMole/wam_1";
            }
            else
            {
                intro = "WackMole/wam_2";
            }
            // Uses the letter from the last GetCorrectLetter call. Before any such call,
            // _correctLetter is null and the name becomes WackMole/letter_.
            var letterSound = "WackMole/letter_" + _correctLetter;
            Application.AppMediaPlayer.PlaySoundsLine(intro, "WackMole/wam_3", letterSound, "WackMole/wam_5", "WackMole/wam_6");
        }

        public virtual void PlayRepeatTask()
        {
        }

        /// <summary>
        /// Returns the list itself, not a copy.
        /// </summary>
        public List<string> GetIncorrectLetters()
        {
            return _incorrectLetters;
        }

        public virtual List<WordTask> GetWordTasks()
        {
            return WordTask.GetTasks();
        }

        /// <summary>
        /// No passed-level progress is kept for this game.
        /// </summary>
        public override int GetPassedLevelsCount()
        {
            return 0;
        }

        public override void SavePassedLevelsCount(int levelsCount)
        {
        }
    }
}
