/*
 * Holds the rhyming-word tasks for the bowling page and turns each one into a ready round.
 * GetTasks builds a fixed list of 19 tasks, each with a rhyming pair in Correct and three
 * non-rhyming words in Incorrect. GenerateTasks shuffles that list, takes count tasks and prepares
 * each one. One word of the pair goes on the card, and the other becomes the correct answer,
 * placed among the answer words at a slot that differs from the one chosen in the previous
 * preparation. That previous slot is static, so the rule carries across tasks, rounds and
 * instances.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.StandardClassesExtended;

namespace phonics.Scripts.Pages.Bowling
{
    [System.Serializable]
	public class BowlingCardTask
	{
        /// <summary>
        /// Rhyming pair; PrepareCorrectAnswer reads indexes 0 and 1, so it needs at least two
        /// entries.
        /// </summary>
        public List<string> Correct = new List<string>();
        /// <summary>
        /// Distractors; one of them is overwritten by the correct answer, so three entries give
        /// three answer slots.
        /// </summary>
        public List<string> Incorrect = new List<string>();
        public string VoiceOverSuccess;

        public string WordForCard;
        /// <summary>
        /// Replaced by PrepareIncorrectAnswers with as many words as Incorrect holds.
        /// </summary>
        public string[] WordsForAnswers = new string[3];
        public string CorrectAnswer;
        private readonly List<int> _allPossiblePositions = new List<int> {0, 1, 2};
        /// <summary>
        /// Slot of the last correct answer, shared by every instance; null until the first task is
        /// prepared.
        /// </summary>
        private static int? _prevPositionCorrectAnswer;
		
        /// <summary>
        /// Each call builds new instances, so preparing them never changes the list returned by
        /// another call.
        /// </summary>
        public static List<BowlingCardTask> GetTasks()
        {
            var allTasks = new List<BowlingCardTask>();

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "car", "jar" },
                Incorrect = { "cat", "pan", "duck" },
                VoiceOverSuccess = "rhyme_car_jar"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "cat", "bat" },
                Incorrect = { "jar", "duck", "box" },
                VoiceOverSuccess = "rhyme_cat_bat"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "duck", "truck" },
                Incorrect = { "hen", "mail", "pants" },
                VoiceOverSuccess = "rhyme_duck_truck"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "frog", "log" },
                Incorrect = { "mitten", "jar", "fish" },
                VoiceOverSuccess = "rhyme_frog_log"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "goat", "coat" },
                Incorrect = { "nail", "log", "duck" },
                VoiceOverSuccess = "rhyme_goat_coat"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "hat", "rat" },
                Incorrect = { "ten", "car", "log" },
                VoiceOverSuccess = "rhyme_hat_rat"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "mitten", "kitten" },
                Incorrect = { "frog", "truck", "coat" },
                VoiceOverSuccess = "rhyme_mitten_kitten"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "nail", "mail" },
                Incorrect = { "pen", "key", "fan" },
                VoiceOverSuccess = "rhyme_nail_mail"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "fox", "box" },
                Incorrect = { "fan", "tree", "dish" },
                VoiceOverSuccess = "rhyme_fox_box"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "pen", "ten" },
                Incorrect = { "dog", "mouse", "goat" },
                VoiceOverSuccess = "rhyme_pen_ten"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "hen", "ten" },
                Incorrect = { "pan", "pants", "kitten" },
                VoiceOverSuccess = "rhyme_hen_ten"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "dog", "frog" },
                Incorrect = { "rat", "goat", "bat" },
                VoiceOverSuccess = "rhyme_dog_frog"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "snail", "nail" },
                Incorrect = { "jar", "cat", "hen" },
                VoiceOverSuccess = "rhyme_snail_nail"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "ants", "pants" },
                Incorrect = { "fox", "house", "truck" },
                VoiceOverSuccess = "rhyme_ants_pants"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "fish", "dish" },
                Incorrect = { "car", "hat", "pen" },
                VoiceOverSuccess = "rhyme_fish_dish"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "house", "mouse" },
                Incorrect = { "tree", "dog", "mail" },
                VoiceOverSuccess = "rhyme_house_mouse"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "key", "tree" },
                Incorrect = { "goat", "log", "box" },
                VoiceOverSuccess = "rhyme_key_tree"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "fan", "pan" },
                Incorrect = { "ten", "ants", "mouse" },
                VoiceOverSuccess = "rhyme_fan_pan"
            });

            allTasks.Add(new BowlingCardTask
            {
                Correct = { "rug", "bug" },
                Incorrect = { "jar", "mail", "log" },
                VoiceOverSuccess = "rhyme_rug_bug"
            });

            return allTasks;
        }

        /// <summary>
        /// count must be at most the 19 tasks from GetTasks, because Take stops at the list length
        /// while the loop indexes result up to count. Tasks are prepared after shuffling, so slot
        /// choices follow the shuffled order.
        /// </summary>
        public static List<BowlingCardTask> GenerateTasks(int count)
	    {
	        var tasks = GetTasks();
	        tasks.Shuffle();
	        var result = tasks.Take(count).ToList();
	        for (var taskIndex = 0; taskIndex < count; taskIndex++)
	        {
	            result[taskIndex].MakeTaskReadyToUse();
	        }
	        return result;
	    }

        /// <summary>
        /// One shared generator, used to choose which pair word goes on the card.
        /// </summary>
        private static readonly System.Random Random = new System.Random();

        /// <summary>
        /// Order matters: PrepareIncorrectAnswers writes CorrectAnswer into the list, so it must
        /// run after PrepareCorrectAnswer sets it.
        /// </summary>
        public void MakeTaskReadyToUse()
        {
            PrepareCorrectAnswer();
            PrepareIncorrectAnswers();
        }

        public void PrepareIncorrectAnswers()
        {
			// Works on a copy so Incorrect keeps all three distractors for later preparations.
			var incorrectAnswers = new List<string>(Incorrect);
			incorrectAnswers.Shuffle();
            int correctAnswerPosition = GetCorrectAnswerPosition();
            // The correct word replaces the distractor in that slot; slot 2 on the shuffled copy
            // drops whichever distractor landed last.
            incorrectAnswers[correctAnswerPosition] = CorrectAnswer;
            WordsForAnswers = incorrectAnswers.ToArray();
        }

        private void PrepareCorrectAnswer()
        {
            // Next(2) yields 0 or 1; for the pair car/jar, 0 puts car on the card and makes jar
            // the answer, and 1 does the reverse.
            int correctIndex = Random.Next(2);
            WordForCard = Correct[correctIndex];
            CorrectAnswer = Correct[1 - correctIndex];
        }

        /// <summary>
        /// Plain string equality against the prepared answer; before preparation CorrectAnswer is
        /// null.
        /// </summary>
        public bool Match(string answer)
        {
            return answer == CorrectAnswer;
        }

        private int GetCorrectAnswerPosition()
        {
            // With no previous slot, all of 0, 1 and 2 qualify; after slot 1 only 0 and 2 remain,
            // so one slot never comes twice in a row. The null test is needed because
            // GetValueOrDefault returns 0 when empty, which would otherwise exclude slot 0.
            var anotherPossiblePositions = (from item in _allPossiblePositions where item != _prevPositionCorrectAnswer.GetValueOrDefault() || _prevPositionCorrectAnswer == null select item).ToList();
            // The chosen slot is stored before it is returned, so it becomes the excluded slot for
            // the next call.
            _prevPositionCorrectAnswer = anotherPossiblePositions.GetRandomItem();
            return _prevPositionCorrectAnswer.Value;
        }
	}
}
