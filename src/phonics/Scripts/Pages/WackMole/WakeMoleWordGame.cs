/*
 * Runs the word round of the whack-a-mole page: a word is shown with its middle letter replaced by
 * "_", moles pop up carrying letters, and tapping the mole with the missing letter fills the gap.
 * ShowGameConponents picks the first task and creates the random source, so it has to run before
 * GetNextLetter is asked for letters or a tap reaches OnMoleTap. A correct tap blocks further taps
 * and counts the level. It then chains the enlarge animation, the progress-bar animation and a 1.5
 * s timer before either finishing or showing the next word and reopening taps. WordTask holds one
 * word split into prefix, missing letter and suffix, plus a built-in word list used once the
 * current list runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Animations;
using Assets.FenvilorLib.Unity3D.NGUI.ProgressTools;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;
using NGUI.Scripts.UI;
using phonics.Scripts.Pages.WackMole;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace phonics.Scripts.Pages.WackMole
{
    public class WakeMoleWordGame : WackMoleGameBase
    {
        private System.Random _random;

        /// <summary>
        /// The 26 lowercase letters a to z, refilled on each ShowGameConponents call; GetNextLetter
        /// draws decoy letters from it.
        /// </summary>
        private List<char> _allLetters = new List<char>();
        /// <summary>
        /// Shuffled task list walked in order by _currentTaskIndex; it starts as the tasks
        /// manager's word tasks and is replaced by WordTask.GetTasks once it is used up.
        /// </summary>
        private List<WordTask> Tasks; 
        private int _currentTaskIndex;
        private UILabel PrefixLabel;
        private UILabel MiddleLabel;
        private UILabel SuffixLabel;
        private ProgressBar ProgressBar;

        public WakeMoleWordGame(WackMolePage wackMolePage, Action onFinish) : base(wackMolePage, onFinish)
        {
            PrefixLabel = wackMolePage.PrefixLabel;
            MiddleLabel = wackMolePage.MiddleLabel;
            SuffixLabel = wackMolePage.SuffixLabel;
            ProgressBar = wackMolePage.ProgressBar;
            Tasks = WackMolePage.TasksManager.GetWordTasks();
            Tasks.Shuffle();
            // Set to -1 so that the first GoToNextTask moves to index 0.
            _currentTaskIndex = -1;
        }

        private void HideMolesAfterTap(Mole tappedMole)
        {
            StopMolesTimer();
            // The tapped mole is left out because OnMoleTap moves it down itself, with its lamp
            // shown.
            Moles.Where(m => m.IsActive && m != tappedMole).ToList().ForEach(m => m.MoveDownAnimation());
        }

        private void StartMoles()
        {
            // Clears the block set by a correct tap in OnMoleTap, then restarts the mole timer and
            // redraws the progress bar.
            BlockedTaps = false;
            StartMolesTimer();
            WackMolePage.UpdateProgressBar();
        }

        private void AnimationSolvedCompleted(Action callback)
        {
            WackMolePage.AnimateUpdateProgressBar(callback, TimeSpan.FromSeconds(0.5));
        }

        private int WordSolved()
        {
            // Counts this word as a passed level; the returned count is what OnMoleTap later
            // compares with the number of questions.
            WackMolePage.IncreasePassedLevelCount();

            // When an achievement is due, the navigation buttons are grayed and a decoration
            // reward is tried for this page type.
            if (WackMolePage.NeedShowAchivement())
            {
                WackMolePage.MakeNavigationButtonsGray();
                RewardsDataManager.Instance.TryWinDecoration(WackMolePage.GetType());
            }

            return WackMolePage.PassedLevelsCount;
        }

        public override void ShowGameConponents()
        {
            ProgressBar.gameObject.SetActive(true);

            _allLetters.Clear();
            // Loops over character codes so the list holds exactly 'a' through 'z', in order.
            for (int i = 'a'; i <= 'z'; i++)
            {
                _allLetters.Add((char)i);
            }

            _random = new System.Random();

            // Starting from index -1, this shows the first task; later calls from OnMoleTap move
            // one task forward.
            GoToNextTask();
            ShowWord();

            // Plays the round's intro clip, followed by the current word's clip.
            Application.AppMediaPlayer.PlaySoundsLine("WackMole/wam_11", "words/" + GetCorrectWord());
        }

        public override void HideGameConponents()
        {
            ProgressBar.gameObject.SetActive(false);

            // Each solved word adds two Storyboard components to the middle label's object, one
            // from RunMiddleAnimation and one from RunWholeWordAnimation. They are removed here,
            // and label scale and outline are reset, so a later round starts from the plain view.
            var storyboards = MiddleLabel.GetComponents<Storyboard>();
            foreach (var storyboard in storyboards)
                UnityEngine.Object.Destroy(storyboard);

            SetLabelsInitialView();
        }

        private void GoToNextTask()
        {
            _currentTaskIndex++;
            // Wraps around when the list is used up. For example, with 10 tasks, after index 9 the
            // index goes back to 0 and a freshly built, reshuffled WordTask list replaces the old
            // one.
            if (_currentTaskIndex >= Tasks.Count)
            {
                _currentTaskIndex = 0;
                Tasks = WordTask.GetTasks();
                Tasks.Shuffle();
            }   
        }

        private void ShowWord()
        {
            SetLabelsInitialView();

            var currentTask = Tasks[_currentTaskIndex];
            PrefixLabel.text = currentTask.Prefix;
            // The missing letter is shown as an underscore until the correct mole is tapped.
            MiddleLabel.text = "_";
            SuffixLabel.text = currentTask.Sufix;
        }

        private void SetLabelsInitialView()
        {
            // Resets all three labels to unit scale and no outline, undoing the state left by the
            // solve animations.
            PrefixLabel.transform.localScale = SuffixLabel.transform.localScale =
                MiddleLabel.transform.localScale = PrefixLabel.transform.localScale = Vector3.one;
            PrefixLabel.effectStyle = SuffixLabel.effectStyle = MiddleLabel.effectStyle = UILabel.Effect.None;
        }

        public override void OnMoleTap(Mole mole)
        {
            // True from a correct tap until StartMoles runs for the next word, so extra taps
            // during animations and sounds are ignored.
            if (BlockedTaps)
                return;

            // GetCorrectLetter turns the task's char into a string for this comparison with the
            // mole's letter.
            if (mole.Letter == GetCorrectLetter())
            {
                BlockedTaps = true;

                // Captured here so the timer callback below uses the count as it stood at this
                // solve.
                var passedLevels = WordSolved();

                mole.OnLampAndMoveDown(true);
                MiddleLabel.text = GetCorrectLetter();
                HideMolesAfterTap(mole);
                Application.AppMediaPlayer.DeferredSoundPlay("words/" + GetCorrectWord());

                // Callback chain: the enlarge animation completes, then the progress bar animates
                // for 0.5 s, then a 1.5 s timer on the middle label fires the next step.
                AnimateEnlargeWord(() =>
                {
                    AnimationSolvedCompleted(() =>
                    {
                        var dt = MiddleLabel.gameObject.AddComponent<Assets.FenvilorLib.Unity3D.Timer.DispatcherTimer>();
                        dt.Interval = TimeSpan.FromSeconds(1.5);
                        dt.DestroyOnDisable = true;
                        dt.Tick += (sender, args) =>
                        {
                            // With 5 questions, for example, the fifth solve gives passedLevels 5
                            // and ends the game with wam_15. The fourth solve gives 4 = 5 - 1 and
                            // picks wam_14 before the last word, while earlier solves pick wam_13.
                            var isFinish = passedLevels == WackMolePage.TasksManager.QuestionsCount();
                            if (isFinish)
                            {
                                Application.AppMediaPlayer.PlaySound("WackMole/wam_15", Finish);
                            }
                            else
                            {
                                var isLastTask = passedLevels == (WackMolePage.TasksManager.QuestionsCount() - 1);
                                var playTextSound = (isLastTask ? "WackMole/wam_14" : "WackMole/wam_13");

                                var playSoundFiles = new List<string>() { playTextSound };

                                // The next word is shown before its sound line starts. StartMoles
                                // runs only after the line finishes, and that is when taps unlock.
                                GoToNextTask();
                                ShowWord();

                                playSoundFiles.Add("words/" + GetCorrectWord());

                                Application.AppMediaPlayer.PlaySoundsLine(StartMoles, playSoundFiles.ToArray());
                            }
                        };
                        dt.Begin();
                    });
                });
            }
            else
            {
                // Wrong letter: a different sound plays, the mole goes down with the false flag,
                // and taps stay open.
                Application.AppMediaPlayer.PlaySound("WackMole/wam_12");
                mole.OnLampAndMoveDown(false);
            }
        }

        private string GetCorrectLetter()
        {
            return Tasks[_currentTaskIndex].Letter.ToString();
        }

        private string GetCorrectWord()
        {
            return Tasks[_currentTaskIndex].GetWord();
        }

        private void Finish()
        {
            Debug.Log("Finished: WakeMoleWordGame !");
            // Clears the word from the labels before OnFinish runs.
            MiddleLabel.text = PrefixLabel.text = SuffixLabel.text = string.Empty;

            if (OnFinish != null)
                OnFinish();
        }

        public override string GetNextLetter()
        {
            // Next(3) yields 0, 1 or 2. Two times in three a random letter from a to z is
            // returned, which can still match by chance; one time in three it is the missing
            // letter itself, so at least a third of raised moles carry the answer.
            if (_random.Next(3) > 0)
                return _allLetters.GetRandomItem().ToString();

            return GetCorrectLetter();
        }


        private void AnimateEnlargeWord(Action onComplete)
        {
            // The outline marks the filled letter while it animates; the whole-word storyboard's
            // Completed handler removes it.
            MiddleLabel.effectStyle = UILabel.Effect.Outline;

            RunMiddleAnimation();
            RunWholeWordAnimation(onComplete);
        }

        private void RunWholeWordAnimation(Action onComplete)
        {
            // Scales the label's parent, so everything under it grows from 1 to 1.6 and back to 1
            // in two 500 ms steps. The solve flow continues only through this storyboard's
            // Completed event.
            var animation1 = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(500),
                From = 1,
                To = 1.6f,
                BeginTime = TimeSpan.FromMilliseconds(-1200)
            };
            animation1.Tick += (value) =>
            {
                MiddleLabel.transform.parent.localScale = Vector3.one * (float)value;
            };

            var animation2 = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(500),
                From = 1.6f,
                To = 1,
                BeginTime = TimeSpan.FromMilliseconds(-1700)
            };
            animation2.Tick += (value) =>
            {
                MiddleLabel.transform.parent.localScale = Vector3.one * (float)value;
            };

            var storyboard = MiddleLabel.gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(animation1);
            storyboard.Children.Add(animation2);

            storyboard.Completed += (sender, args) =>
            {
                MiddleLabel.effectStyle = UILabel.Effect.None;
                if (onComplete != null)
                    onComplete();
            };

            storyboard.Begin();
        }
        
        private void RunMiddleAnimation()
        {
            // Pulses the middle label alone from 1 to 1.6 and, through AutoReverse, back to 1, 500
            // ms each way. It has no completion handler, so nothing waits on it.
            var animation = new DoubleAnimation
            {
                AutoReverse = true,
                Duration = TimeSpan.FromMilliseconds(500),
                From = 1,
                To = 1.6f
            };
            animation.Tick += (value) =>
            {
                MiddleLabel.transform.localScale = Vector3.one * (float)value;
            };

            var storyboard = MiddleLabel.gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(animation);
            storyboard.Begin();
        }
    }

    /// <summary>
    /// One word split around its missing letter; GetWord joins the parts, so "c" + 'a' + "t" gives
    /// "cat".
    /// </summary>
    public class WordTask
    {
        public string Prefix;
        public char Letter;
        public string Sufix;

        public WordTask(string prefix, char letter, string sufix)
        {
            Prefix = prefix;
            Letter = letter;
            Sufix = sufix;
        }

        public string GetWord()
        {
            return Prefix + Letter + Sufix;
        }

        /// <summary>
        /// Builds a new list on every call, so shuffling the result never changes later calls. The
        /// 48 words are grouped by their middle vowel: a, e, i, o, u.
        /// </summary>
        public static List<WordTask> GetTasks()
        {
            var tasks = new List<WordTask>();
            tasks.Add(new WordTask("b", 'a', "t"));
        tasks.Add(new WordTask("c", 'a', "t"));
        tasks.Add(new WordTask("f", 'a', "n"));
        tasks.Add(new WordTask("j", 'a', "m"));
        tasks.Add(new WordTask("m", 'a', "n"));
        tasks.Add(new WordTask("m", 'a', "p"));
        tasks.Add(new WordTask("r", 'a', "t"));
        tasks.Add(new WordTask("v", 'a', "n"));
        tasks.Add(new WordTask("r", 'a', "m"));
        tasks.Add(new WordTask("m", 'a', "sk"));
        tasks.Add(new WordTask("p", 'a', "n"));

        tasks.Add(new WordTask("n", 'e', "t"));
        tasks.Add(new WordTask("p", 'e', "n"));
        tasks.Add(new WordTask("t", 'e', "n"));
        tasks.Add(new WordTask("v", 'e', "st"));
        tasks.Add(new WordTask("w", 'e', "nt"));
        tasks.Add(new WordTask("w", 'e', "t"));
        tasks.Add(new WordTask("b", 'e', "d"));
        tasks.Add(new WordTask("h", 'e', "n"));
        tasks.Add(new WordTask("w", 'e', "b"));

        tasks.Add(new WordTask("p", 'i', "g"));
        tasks.Add(new WordTask("p", 'i', "n"));
        tasks.Add(new WordTask("b", 'i', "g"));
        tasks.Add(new WordTask("h", 'i', "d"));
        tasks.Add(new WordTask("l", 'i', "d"));
        tasks.Add(new WordTask("s", 'i', "t"));

        tasks.Add(new WordTask("b", 'o', "x"));
        tasks.Add(new WordTask("d", 'o', "g"));
        tasks.Add(new WordTask("l", 'o', "g"));
        tasks.Add(new WordTask("m", 'o', "p"));
        tasks.Add(new WordTask("p", 'o', "t"));
        tasks.Add(new WordTask("h", 'o', "p"));
        tasks.Add(new WordTask("m", 'o', "m"));
        tasks.Add(new WordTask("s", 'o', "ng"));
        tasks.Add(new WordTask("st", 'o', "p"));
        tasks.Add(new WordTask("t", 'o', "p"));

        tasks.Add(new WordTask("c", 'u', "p"));
        tasks.Add(new WordTask("r", 'u', "g"));
        tasks.Add(new WordTask("s", 'u', "n"));
        tasks.Add(new WordTask("b", 'u', "g"));
        tasks.Add(new WordTask("b", 'u', "mp"));
        tasks.Add(new WordTask("b", 'u', "s"));
        tasks.Add(new WordTask("d", 'u', "st"));
        tasks.Add(new WordTask("h", 'u', "t"));
        tasks.Add(new WordTask("j", 'u', "g"));
        tasks.Add(new WordTask("j", 'u', "mp"));
        tasks.Add(new WordTask("m", 'u', "g"));
        tasks.Add(new WordTask("p", 'u', "p"));
            return tasks;
        }
    }
}
