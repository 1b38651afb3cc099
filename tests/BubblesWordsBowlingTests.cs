/*
 * Drives the pop letter bubbles, make words and bowling games, and their module exercises, through
 * a scripted game host. Each test sends command strings such as "tap", "wait", "drag", "swipe" or
 * "show" through Run and asserts on the printed lines: sounds, pages, and shown objects with their
 * sprites and texts. Open sets the full version only while a game is started and its button
 * tapped, and a finally block resets it even when a step throws. The helpers turn printed lines
 * into answers, and the tests chain them: AskedLetter feeds Pop, Pop feeds PlayRounds, and Read
 * feeds Rhyme.
 */
using System.Collections.Generic;
using System.Linq;
using Device;
using Host;
using phonics.Scripts.Pages.Bowling;
using Xunit;

namespace Tests
{
    /// <summary>Pop letter bubbles, make words and bowling, and their module exercises.</summary>
    public class BubblesWordsBowlingTests
    {
        #region Helpers
        /// <summary>The full version's game, opened from the select page.</summary>
        private static Game Open(string gameButton, IDictionary<string, object> inspector = null, System.Action prepare = null)
        {
            // The purchase flag stays set while the game starts and the select page button is
            // tapped, because both happen inside the try.
            Store.SetPurchasedForTest("full_version", true);
            try
            {
                // The one-second wait after the tap lets the chosen page open before the caller's
                // first command runs.
                var game = Play.Start(prepare, inspector);
                game.ToSelectPage();
                game.Run("tap " + gameButton, "wait 1");
                return game;
            }
            finally
            {
                Store.SetPurchasedForTest("full_version", false);
            }
        }

        /// <summary>The letter the round asks for, from its voice ("Bubbles/e_6").</summary>
        private static string AskedLetter(Game game)
        {
            // Last picks the most recent voice line, so after several rounds it gives the current
            // round's letter. It throws if no round has spoken yet, which is why callers wait
            // first.
            var voice = game.Lines.Last(l => l.StartsWith("sound Sounds/Bubbles/") && l.EndsWith("_6"));
            // This cuts off the 21-character prefix and the trailing "_6". For "sound
            // Sounds/Bubbles/e_6" (24 characters) it takes Substring(21, 24 - 23) and returns "e";
            // longer items such as "ab" work the same way.
            return voice.Substring("sound Sounds/Bubbles/".Length, voice.Length - "sound Sounds/Bubbles/_6".Length);
        }

        /// <summary>
        /// Taps a bubble whose letter is (or is not) that one until it pops (or shakes), waiting for
        /// one to rise into sight.
        /// </summary>
        private static List<string> Pop(Game game, string letter, bool matching = true)
        {
            var lines = new List<string>();
            // There are at most 20 passes, and the loop stops once the wanted outcome line has
            // been collected: the pop sound when matching, the vibrate line when tapping a bubble
            // that doesn't match.
            for (var i = 0; i < 20 && !lines.Contains(matching ? "sound Sounds/bubbles/pop" : "native Vibrate 200"); i++)
            {
                // Each pass waits half a second so bubbles can rise into view, then prints the
                // scene.
                var shown = game.Run("wait 0.5", "show");
                // A label qualifies when its equality to this letter's label equals matching. With
                // matching false, any other label text qualifies.
                var label = shown.FindIndex(l => l.StartsWith("  Label text=") && (l == "  Label text=\"" + letter + "\"") == matching);
                if (label >= 0)
                {
                    // The bubble tapped is the nearest "  Bubble" line printed above the label.
                    // Its trimmed line is used as the name to tap, so this depends on labels being
                    // printed under their bubble.
                    lines.AddRange(game.Run("tap " + shown.Take(label).Last(l => l.StartsWith("  Bubble")).Trim()));
                }
            }
            // If no bubble shows up within 20 passes, the lines come back without the outcome, and
            // the caller's asserts then fail.
            return lines;
        }

        /// <summary>Pops a bubble of each round's item, then the round bubble that starts the next round.</summary>
        private static List<string> PlayRounds(Game game, params string[] asked)
        {
            var lines = new List<string>();
            foreach (var item in asked)
            {
                // For each item, four seconds let the round start, one matching bubble is popped,
                // and 25 seconds let the round run out.
                lines.AddRange(game.Run("wait 4"));
                lines.AddRange(Pop(game, item));
                // Every round but the last taps the round bubble to begin the next one; the last
                // only waits one more second. The check compares by value, so an earlier item
                // equal to the last one would also skip the tap.
                lines.AddRange(game.Run("wait 25", item == asked.Last() ? "wait 1" : "tap Bubble round!"));
            }
            return lines;
        }

        /// <summary>Once the pieces have come, drags every piece into its place, in the word's order.</summary>
        private static List<string> MakeWord(Game game, string word)
        {
            // This builds one command list: a four-second wait, then a drag from "Piece"+c to
            // "Place"+c for each character. "cat" gives Piecec→Placec, Piecea→Placea,
            // Piecet→Placet.
            return game.Run(new[] { "wait 4" }.Concat(word.Select(c => "drag Piece" + c + " Place" + c)).ToArray());
        }

        /// <summary>The letters on the pieces shown.</summary>
        private static string Letters(List<string> shown)
        {
            // This joins, in print order, the text between the first pair of quotes on each
            // LetterLabel line; labels c, a, t give "cat".
            return string.Concat(shown.Where(l => l.StartsWith("  LetterLabel")).Select(l => l.Split('"')[1]));
        }

        /// <summary>What the top card shows, then what each answer window shows, as the player sees them.</summary>
        private static List<string> Read(Game game)
        {
            var shown = game.Run("show");
            // The card printed last is read as the top card.
            var top = shown.Last(l => l.StartsWith("  AllCards")).Trim();
            // For each name, the line printed right after it carries its picture, and the text
            // after the last slash is the word. The result is [card, answer0, answer1, answer2].
            return new[] { top, "Answers0", "Answers1", "Answers2" }
                .Select(name => shown[shown.IndexOf("  " + name) + 1].Split('/').Last()).ToList();
        }

        /// <summary>The lane of the answer that rhymes with the card (of what <see cref="Read"/> gave).</summary>
        private static int Rhyme(List<string> seen)
        {
            // This skips the card and looks for the answer that shares a task's Correct list with
            // the card while differing from it. The index, 0 to 2, is the lane, or -1 if none
            // rhymes. For [cat, dog, hat, sun], with cat and hat in one task, it returns 1.
            return seen.Skip(1).ToList().FindIndex(a => BowlingCardTask.GetTasks().Any(t => t.Correct.Contains(seen[0]) && t.Correct.Contains(a) && a != seen[0]));
        }
        #endregion

        #region Pop letter bubbles
        [Fact]
        public void PoppingTheAskedLetterCountsAndTheRoundEndsWithTheBottle()
        {
            var game = Open("PopLetterBubblesPageButton");
            game.Run("wait 4");
            var letter = AskedLetter(game);
            // One matching bubble is popped, then a non-matching one is tapped, and the second tap
            // must vibrate.
            var taps = Pop(game, letter).Concat(Pop(game, letter, false)).ToList();
            Assert.Contains("native Vibrate 200", taps);
            // A bubble may cover the one tapped: the round counts the bubbles that popped.
            var popped = taps.Count(l => l == "sound Sounds/bubbles/pop");
            // Twenty-five seconds let the round end. The voice then says the popped count, which
            // must equal the number of pop sounds collected.
            var end = game.Run("wait 25", "show");
            Assert.Contains("sound Sounds/Bubbles/bubbles_youPopped", end);
            Assert.Contains("sound Sounds/numbers/number_" + popped, end);
            Assert.Contains("  Star0 sprite=star_full", end);
            Assert.Contains("  Bubble round!", end);
            // Tapping the round bubble starts a new round, and that round again speaks an asked
            // letter.
            var next = game.Run("tap Bubble round!", "wait 4");
            Assert.Contains(next, l => l.StartsWith("sound Sounds/Bubbles/") && l.EndsWith("_6"));
            Play.NoError(game.Lines);
        }

        [Fact]
        public void PauseHoldsTheBottleAndBackLeaves()
        {
            var game = Open("PopLetterBubblesPageButton");
            // Thirty seconds with pause on is longer than the 25 seconds a round needs here, so no
            // end sounds may appear while paused.
            var paused = game.Run("wait 5", "tap ButtonPause", "wait 30", "show");
            Assert.Contains("  ButtonPause sprite=button_play_normal", paused);
            Assert.DoesNotContain(paused, l => l.StartsWith("sound Sounds/shared/got") || l.Contains("youPopped"));
            // After unpausing, the round resumes with nothing popped and ends with the got0 sound.
            Assert.Contains("sound Sounds/shared/got0", game.Run("tap ButtonPause", "wait 25"));
            Assert.Contains("page SelectGamePage", game.Run("tap BackButton", "wait 1"));
        }

        [Fact]
        public void RisingBubbleSlowsItsDriftAwayFromItsColumn()
        {
            var game = Open("PopLetterBubblesPageButton");
            // The last bubble printed after six seconds is kept as a transform, and its x position
            // is sampled once a second.
            var bubble = game.Find(game.Run("wait 6", "show").Last(l => l.StartsWith("  Bubble")).Trim()).transform;
            var x = new List<float>();
            for (var i = 0; i < 3; i++)
            {
                x.Add(bubble.localPosition.x);
                game.Run("wait 1");
            }
            // The pull back toward the column it started in takes more of the sideways speed each second.
            Assert.True(System.Math.Abs(x[2] - x[1]) < System.Math.Abs(x[1] - x[0]) - 0.01f);
        }

        [Fact]
        public void TwelvePopsEndTheRoundBeforeTheBottle()
        {
            // The inspector entry sets BubbleFactory.correctRateDEBUG before the run; twelve
            // matching pops then follow.
            var game = Open("PopLetterBubblesPageButton", new Dictionary<string, object> { { "BubbleFactory.correctRateDEBUG", 10 } });
            game.Run("wait 4");
            var letter = AskedLetter(game);
            var lines = new List<string>();
            for (var i = 0; i < 12; i++)
            {
                lines.AddRange(Pop(game, letter));
            }
            lines.AddRange(game.Run("wait 1"));
            // The maximum sound must come within a second of the twelfth pop, without waiting for
            // the round's bottle.
            Assert.Contains("sound Sounds/shared/complement_gotMaximum", lines);
        }
        #endregion

        #region Make words
        [Fact]
        public void PiecesInTheirPlacesMakeTheWordThenNextWord()
        {
            var game = Open("MakeWordsPageButton");
            // The 15-second wait after the last drag covers the word's voices, the curtain and the
            // star.
            var made = MakeWord(game, "cat").Concat(game.Run("wait 15", "show")).ToList();
            // Each piece says its letter when taken; the made word is said, spelled and said again.
            var voices = made.Where(l => l.StartsWith("sound Sounds/words/") || l.StartsWith("sound Sounds/MakeWords/letters/"));
            Assert.Equal("c a t cat c a t cat", string.Join(" ", voices.Select(l => l.Split('/').Last())));
            Assert.Contains("sound Sounds/curtain/curtain_raise_CORRECTED2", made);
            Assert.Contains("  Star0 sprite=star_full", made);
            // Next opens the following word, whose pieces spell dog.
            var next = game.Run("tap NextButton", "wait 4", "show");
            Assert.Equal("dog", Letters(next));
            var letters = MakeWord(game, "dog").Where(l => l.StartsWith("sound Sounds/MakeWords/letters/"));
            Assert.Equal("d o g", string.Join(" ", letters.Select(l => l.Split('/').Last())));
            Play.NoError(game.Lines);
        }

        [Fact]
        public void WordIsMadeOnlyWithEachPieceInItsOwnPlace()
        {
            var game = Open("MakeWordsPageButton");
            // Piece c sits on a's place, a on its own place and t on its own. After 10 seconds,
            // tapping Answer must still not say the word.
            var lines = game.Run("wait 4", "drag Piecec Placea", "drag Piecea Placea", "drag Piecet Placet", "wait 10", "tap Answer");
            Assert.DoesNotContain("sound Sounds/words/cat", lines);
            // Once c is moved to its own place the word is complete, and after 15 seconds tapping
            // Answer says it.
            game.Run("drag Piecec Placec", "wait 15");
            Assert.Contains("sound Sounds/words/cat", game.Run("tap Answer"));
        }

        [Fact]
        public void MadeWordIsSkippedNextRunAndPrevWrapsToTheLastWord()
        {
            var game = Open("MakeWordsPageButton");
            MakeWord(game, "cat");
            // The word index saved after making cat is written back by the second run's prepare
            // step before that game starts.
            var saved = phonics.Scripts.Application.AppOptions.MakeWords_CurrentWordIndex;
            var next = Open("MakeWordsPageButton", null, () => phonics.Scripts.Application.AppOptions.MakeWords_CurrentWordIndex = saved);
            // A d piece shows, so the second run opens past cat, on dog.
            Assert.Contains("  Pieced", next.Run("wait 4", "show"));
            // From dog, two Prev taps go to cat and then wrap round to frog.
            var prev = next.Run("tap PrevButton", "tap PrevButton", "wait 4", "show");
            Assert.Equal("frog", Letters(prev));
            Assert.Contains("sound Sounds/words/frog", MakeWord(next, "frog").Concat(next.Run("wait 10")));
        }
        #endregion

        #region Bowling
        [Fact]
        public void BallToTheRhymeScoresAndTheNextCardComes()
        {
            var game = Open("BowlingPageButton");
            // Eight seconds let the first card and its answers appear.
            game.Run("wait 8");
            var seen = Read(game);
            var lane = Rhyme(seen);
            // Tapping the card speaks the card's word, and tapping the first window speaks the
            // first answer.
            Assert.Contains("sound Sounds/words/" + seen[0], game.Run("tap CardsBoxCollider"));
            Assert.Contains("sound Sounds/words/" + seen[1], game.Run("tap Answers0"));
            // (lane + 1) % 3 picks a lane other than the rhyme's: for lane 2 it taps
            // TargetPositions0.
            var wrong = game.Run("tap TargetPositions" + (lane + 1) % 3, "wait 4", "show");
            Assert.Contains("sound Sounds/incorrect/incorrect1", wrong);
            Assert.Contains("  GameDisplay sprite=0", wrong);
            // A throw to the rhyme's lane turns the display to 1 and fills the first star.
            var right = game.Run("tap TargetPositions" + lane, "wait 8", "show");
            Assert.Contains("  GameDisplay sprite=1", right);
            Assert.Contains("  Star0 sprite=star_full", right);
            // A new card comes that differs from the first, and one of its answers rhymes with it.
            var next = Read(game);
            Assert.NotEqual(seen[0], next[0]);
            Assert.True(Rhyme(next) >= 0);
            Play.NoError(game.Lines);
        }

        [Fact]
        public void SwipeUpSendsTheBallDownwardDoesNot()
        {
            var game = Open("BowlingPageButton");
            game.Run("wait 8");
            // A swipe with negative y gives no rolling sound, while one with positive y throws the
            // ball and plays the catch sound.
            Assert.DoesNotContain("sound Sounds/rhyming_words/rhyming_words_ball_rolling", game.Run("swipe CurrentBall 0 -200", "wait 4"));
            var thrown = game.Run("swipe CurrentBall 0 200", "wait 4");
            Assert.Contains("sound Sounds/rhyming_words/rhyming_words_ball_catch", thrown);
        }
        #endregion

        #region Module exercises
        [Fact]
        public void LetterBubblesModuleAsksItsTasksAndCompletes()
        {
            var game = Play.Start();
            // Tasks holds comma-separated tasks: the item before the colon is asked, and the ones
            // after it, split by "|", are the others. Here that is b with c and d, then x with y
            // and z.
            game.Run("module ModularioPopLetterBubblesTasksManager Tasks=b:c|d,x:y|z", "wait 8");
            Assert.Equal("b", AskedLetter(game));
            var letters = game.Run("show").Where(l => l.StartsWith("  Label text=")).Distinct();
            // The first task shows only b, c and d labels.
            Assert.Empty(letters.Except(new[] { "  Label text=\"b\"", "  Label text=\"c\"", "  Label text=\"d\"" }));
            // Rounds are played for b and then x, and the last exercise line must report
            // completion.
            var lines = PlayRounds(game, "b", "x");
            Assert.Contains("sound Sounds/Bubbles/x_6", lines);
            Assert.Equal("exercise complete ModularioPopLetterBubblesTasksManager", lines.Last(l => l.StartsWith("exercise")));
            Play.NoError(game.Lines);
        }

        [Fact]
        public void NumberBubblesModuleSaysItsNumbersAndCompletes()
        {
            var game = Play.Start();
            // The number tasks are 3 with 1 and 2, then 7 with 8, and each asked number is voiced
            // by its count sound.
            var lines = game.Run("module ModularioPopNumberBubblesTasksManager Tasks=3:1|2,7:8", "wait 4");
            Assert.Contains("sound Sounds/Modulario/Numbers/WAM_Count_Number_3", lines);
            lines = PlayRounds(game, "3", "7");
            Assert.Contains("sound Sounds/Modulario/Numbers/WAM_Count_Number_7", lines);
            Assert.Equal("exercise complete ModularioPopNumberBubblesTasksManager", lines.Last(l => l.StartsWith("exercise")));
        }

        [Fact]
        public void MakeWordsModuleMakesItsWordsAndCompletes()
        {
            var game = Play.Start();
            // Words lists the words in order, and the first pieces shown spell sun.
            var first = game.Run("module ModularioMakeWordsTasksManager Words=sun,frog", "wait 4", "show");
            Assert.Equal("sun", Letters(first));
            MakeWord(game, "sun");
            // Twenty seconds between words let the first one finish and the next one appear.
            game.Run("wait 20");
            MakeWord(game, "frog");
            Assert.Contains("exercise complete ModularioMakeWordsTasksManager", game.Run("wait 20"));
            Play.NoError(game.Lines);
        }
        #endregion
    }
}
