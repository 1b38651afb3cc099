/*
 * Plays the Ferris wheel, identify vowel and whack-a-mole games, plus the vowel and mole module
 * exercises, by sending commands to the scripted game host and reading its printed lines. A game
 * is reached by starting with the float chosen, tapping Play, then tapping its button. Open sets
 * the full version for that tap and resets it in a finally block. Texts parses "show" output into
 * name/text pairs, Named filters them, and Whack and SolveWords build on both.
 * VowelMoleModuleTests reuses these public helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Device;
using Host;
using phonics.Scripts.Pages;
using Xunit;

namespace Tests
{
    /// <summary>The Ferris wheel, identify vowel and whack-a-mole.</summary>
    public class FerrisWheelVowelMoleTests
    {
        #region Helpers
        /// <summary>A fresh run of the full version with its float chosen, on the select page.</summary>
        public static Game ToSelectPage()
        {
            // FloatChosen runs in the start's prepare step, and the 10-second wait lets the select
            // page come up.
            var game = Play.Start(() => Play.FloatChosen("[]"));
            game.Run("tap PlayButton", "wait 10");
            return game;
        }

        /// <summary>Taps a game of the full version on the select page.</summary>
        public static List<string> Open(Game game, string gameButton, params string[] then)
        {
            Store.SetPurchasedForTest("full_version", true);
            try
            {
                // The button tap and the caller's commands go into one Run, so the flag covers all
                // of them and their lines are returned together.
                return game.Run(new[] { "tap " + gameButton }.Concat(then).ToArray());
            }
            finally
            {
                Store.SetPurchasedForTest("full_version", false);
            }
        }

        /// <summary>The rest of the last line that starts with the prefix.</summary>
        public static string Last(IEnumerable<string> lines, string prefix)
        {
            // This throws if no line has the prefix. For "sound Sounds/words/dog" with prefix
            // "sound Sounds/words/" it returns "dog".
            return lines.Last(l => l.StartsWith(prefix)).Substring(prefix.Length);
        }

        /// <summary>What "show" printed with a text, for objects whose name starts with the prefix: name to text.</summary>
        public static IEnumerable<KeyValuePair<string, string>> Texts(IEnumerable<string> shown, string prefix)
        {
            // Only lines indented by two spaces, whose name starts with the prefix and that carry
            // a text, are kept. Each is split at the first ' text="' and stripped of its closing
            // quote, so '  Moles3 text="e"' gives Moles3 → e, and empty text gives "".
            return shown.Where(l => l.StartsWith("  " + prefix) && l.Contains(" text=\""))
                .Select(l => l.Trim().Split(new[] { " text=\"" }, 2, StringSplitOptions.None))
                .Select(p => new KeyValuePair<string, string>(p[0], p[1].TrimEnd('"')));
        }

        /// <summary>
        /// Returns the names of the prefixed objects whose text passes the test, in print order.
        /// </summary>
        public static string[] Named(IEnumerable<string> shown, string prefix, Func<string, bool> matches)
        {
            return Texts(shown, prefix).Where(t => matches(t.Value)).Select(t => t.Key).ToArray();
        }

        /// <summary>
        /// Round after round, taps every mole that shows the letter (moles down take no taps),
        /// until a line starting with stop is printed.
        /// </summary>
        public static List<string> Whack(Game game, string letter, string stop)
        {
            var lines = new List<string>();
            // The loop runs at most 60 rounds. The stop check runs before each round, so the round
            // that prints the stop line is returned whole.
            for (var round = 0; round < 60 && !lines.Any(l => l.StartsWith(stop)); round++)
            {
                // Moles are read at the start of each round, so only the ones showing the letter
                // right then are tapped. With an empty letter, moles printed with empty text are
                // tapped.
                var moles = Named(game.Run("show"), "Moles", t => t == letter).Select(m => "tap " + m);
                // The "show" is included so callers can read mole texts from the returned lines,
                // and the 0.3-second wait lets moles move.
                lines.AddRange(game.Run(moles.Concat(new[] { "show", "wait 0.3" }).ToArray()));
            }
            return lines;
        }

        /// <summary>Solves the word game's words one after another; returns the words asked.</summary>
        public static List<string> SolveWords(Game game, int count, List<string> lines)
        {
            var words = new List<string>();
            for (var i = 0; i < count; i++)
            {
                // The word is taken from the last word voice in lines, which is the caller's
                // output on the first pass.
                var word = Last(lines, "sound Sounds/words/");
                // PrefixLabel shows the word's start, so the letter to whack is the one right
                // after it. For dog with prefix "d", that is "o".
                var prefix = Texts(game.Run("show"), "PrefixLabel").Single().Value;
                // Whack stops once the full word's voice is printed.
                Whack(game, word.Substring(prefix.Length, 1), "sound Sounds/words/" + word);
                words.Add(word);
                // After eight seconds the next word's voice and the stars are read.
                lines = game.Run("wait 8", "show");
                // The star is not checked after the last word.
                if (i + 1 < count)
                {
                    Assert.Contains("  Star" + i + " sprite=star_full", lines);
                }
            }
            return words;
        }
        #endregion

        #region Games
        [Fact]
        public void FerrisWheelRightLettersShowKidsAndStarsUntilTheSticker()
        {
            var game = ToSelectPage();
            // The first word is read from its voice in the opening lines.
            var word = Last(Open(game, "FerrisWheelPageButton", "wait 5"), "sound Sounds/words/");
            // Tapping the first cabin voices the word again.
            Assert.Contains("sound Sounds/words/" + word, game.Run("tap Cabins0"));
            // A balloon whose text the word does not end with is wrong, and tapping it plays both
            // wrong sounds.
            var wrong = Named(game.Run("show"), "Balloons", t => !word.EndsWith(t)).First();
            var lines = game.Run("tap " + wrong, "wait 1");
            Assert.Contains("sound Sounds/last_letter_sounds/last_letter_sounds_wrong_baloon2", lines);
            Assert.Contains("sound Sounds/FerrisWheel/FerrisWheel_Incorrect1", lines);
            // Six right answers, one per cabin, must end at the decorating page. Single requires
            // exactly one balloon to match each word's ending.
            for (var cabin = 0; cabin < 6; cabin++)
            {
                var right = Named(game.Run("show"), "Balloons", t => word.EndsWith(t)).Single();
                lines = game.Run("tap " + right, "wait 8", "show");
                if (cabin == 0)
                {
                    Assert.Contains("  Kid sprite=Kids_1", lines);
                    Assert.Contains("  Letter text=\"" + word.Last() + "\"", lines);
                    Assert.Contains("  Star0 sprite=star_full", lines);
                }
                // Each right answer voices the next word, which is read for the next pass.
                word = Last(lines, "sound Sounds/words/");
            }
            Assert.Contains("page DecoratingPlatformPage", lines);
        }

        [Fact]
        public void IdentifyVowelGunScoresVowelDucksUntilTheStickerThenRestarts()
        {
            var game = ToSelectPage();
            // The hint hand shows on the first open.
            Assert.Contains("  HintHand sprite=hand", Open(game, "IdentifyVowelPageButton", "wait 3", "show", "wait 4"));
            // Any duck text not found in "aeiou" counts as a consonant, and shooting one plays the
            // Ducks_4 sound.
            var consonant = Named(game.Run("show"), "Duck", t => !"aeiou".Contains(t)).First();
            Assert.Contains("sound Sounds/IdentifyVowel/Ducks_4", game.Run("drag WaterGun " + consonant, "wait 3"));
            var lines = new List<string>();
            // Ten vowel hits are made, and the units display reads 1 after the first.
            for (var hit = 1; hit <= 10; hit++)
            {
                var vowel = Named(game.Run("show"), "Duck", t => "aeiou".Contains(t)).First();
                lines = game.Run("drag WaterGun " + vowel, "wait 3", "show");
                Assert.Contains("sound Sounds/identify_vowels/identify_vowels_duck_hit_CORRECTED2", lines);
                if (hit == 1)
                {
                    Assert.Contains("  Units sprite=1", lines);
                }
            }
            // After a wait and Escape, the run must have opened the decorating page.
            game.Run("wait 6", "key Escape", "wait 2");
            Assert.Contains("page DecoratingPlatformPage", game.Lines);
            // On reopening, the units read 0, no hint hand shows and the saved intro flag is true.
            var again = Open(game, "IdentifyVowelPageButton", "wait 3", "show");
            Assert.Contains("  Units sprite=0", again);
            Assert.DoesNotContain("  HintHand sprite=hand", again);
            Assert.True(phonics.Scripts.Application.AppOptions.IdentifyVowelIntroShowed);
        }

        [Fact]
        public void WackMoleCountsTheLetterUntilTheLampsRunOutThenPlaysWords()
        {
            var game = ToSelectPage();
            // The letter comes from the letter voice heard in the first 12 seconds.
            var letter = Last(Open(game, "WackMolePageButton", "wait 12"), "sound Sounds/WackMole/letter_");
            Whack(game, letter, "sound Sounds/find_the_middle_letters/mole_smack");
            // Once the smack sound has been printed, the middle label holds a nonzero count.
            var count = Texts(game.Run("show"), "MiddleLabel").Single().Value;
            Assert.NotEqual("0", count);
            // Twenty-one seconds later the counting voice says that same count.
            var lines = game.Run("wait 21");
            Assert.Contains("sound Sounds/WackMole/wam_8", lines);
            Assert.Contains("sound Sounds/numbers/number_" + count, lines);

            lines = game.Run("wait 9");
            // Nine more seconds bring the word part, whose middle label shows an underscore. Three
            // solved words then lead to the decorating page.
            Assert.Equal("_", Texts(game.Run("show"), "MiddleLabel").Single().Value);
            SolveWords(game, 3, lines);
            game.Run("wait 3");
            Assert.Contains("page DecoratingPlatformPage", game.Lines);
        }
        #endregion

        #region Rules and error paths
        [Fact]
        public void EveryMoleBusyRaisesNoneWithoutFault()
        {
            var game = ToSelectPage();
            Open(game, "WackMolePageButton", "wait 12");
            // Every mole is raised with "e" directly on the page object, and the next two seconds
            // must print no error.
            game.Scene.Page<WackMolePage>().Moles.ForEach(m => m.MoveUpAnimation("e"));
            Play.NoError(game.Run("wait 2"));
        }

        [Fact]
        public void TapsOnMolesSinkingAfterTheLampsAreIgnored()
        {
            var game = ToSelectPage();
            var lines = Open(game, "WackMolePageButton", "wait 12");
            // This polls in 0.1-second steps until the log line that ends the timed part, so the
            // taps come right after it.
            while (!lines.Contains("log Finished: WakeMoleTimeGame !"))
            {
                lines = game.Run("wait 0.1");
            }
            // All six moles are tapped at once, and there must be no error and no smack.
            lines = game.Run(Enumerable.Range(0, 6).Select(i => "tap Moles" + i).ToArray());
            Play.NoError(lines);
            Assert.DoesNotContain("sound Sounds/find_the_middle_letters/mole_smack", lines);
        }
        #endregion
    }

    /// <summary>Identify vowel and the whack-a-mole variants as module exercises.</summary>
    public class VowelMoleModuleTests
    {
        [Fact]
        public void IdentifyVowelExerciseAsksTheConfiguredLetters()
        {
            var game = Play.Start();
            // One question is asked, with a as the correct letter and b as the wrong one. After
            // seven seconds seven ducks show: one a and six b.
            var shown = game.Run("module ModularioIdentifyVowelTasksManager CorrectLetters=a IncorrectLetters=b Questions=1", "wait 7", "show");
            var ducks = FerrisWheelVowelMoleTests.Texts(shown, "Duck").ToList();
            Assert.Equal(new[] { "a", "b", "b", "b", "b", "b", "b" }, ducks.Select(d => d.Value).OrderBy(v => v));
            // Shooting the a duck completes the exercise.
            var lines = game.Run("drag WaterGun " + ducks.Single(d => d.Value == "a").Key, "wait 5");
            Assert.Contains("exercise complete ModularioIdentifyVowelTasksManager", lines);
        }

        [Fact]
        public void WackMoleTimeExerciseAsksTheConfiguredLetter()
        {
            var game = Play.Start();
            // The configured letter o is voiced at the start.
            Assert.Contains("sound Sounds/MakeWords/letters/o", game.Run("module ModularioWackMoleTimeTasksManager CorrectLetter=o IncorrectLetters=x", "wait 6"));
            var lines = FerrisWheelVowelMoleTests.Whack(game, "o", "exercise complete");
            Assert.Contains("sound Sounds/shared/complement_gotMaximum", lines);
            // Mole texts in the collected show lines, with empty ones dropped, are only o and x.
            Assert.Equal(new[] { "o", "x" }, FerrisWheelVowelMoleTests.Texts(lines, "Moles").Select(m => m.Value).Where(v => v != "").Distinct().OrderBy(v => v));
            // Completion is printed exactly once.
            Assert.Single(lines, "exercise complete ModularioWackMoleTimeTasksManager");
        }

        [Fact]
        public void WackMoleTimeNumberExerciseEndsWithTheLamps()
        {
            var game = Play.Start();
            // Nothing is tapped; once the lamps run out, the number exercise plays got0 and
            // completes.
            var lines = game.Run("module ModularioWackMoleTimeNumberTasksManager CorrectLetter=7 IncorrectLetters=8", "wait 15", "show", "wait 20");
            Assert.Contains("sound Sounds/Modulario/Numbers/WAM_Count_Number_7", lines);
            Assert.Equal(new[] { "7", "8" }, FerrisWheelVowelMoleTests.Texts(lines, "Moles").Select(m => m.Value).Where(v => v != "").Distinct().OrderBy(v => v));
            Assert.Contains("sound Sounds/shared/got0", lines);
            Assert.Contains("exercise complete ModularioWackMoleTimeNumberTasksManager", lines);
        }

        [Fact]
        public void WackMoleCountExerciseEndsAtTheTarget()
        {
            var game = Play.Start();
            Assert.Contains("sound Sounds/Modulario/Numbers/WAM_Count_Number_2", game.Run("module ModularioWackMoleCountTasksManager TargetCountOfMoles=2", "wait 6"));
            // With an empty letter, Whack taps moles printed with empty text. The count reaches 2,
            // never 3, and the exercise completes.
            var lines = FerrisWheelVowelMoleTests.Whack(game, "", "exercise complete");
            Assert.Contains("sound Sounds/Modulario/Numbers/WAM_Count_Number_1", lines);
            Assert.Contains("  MiddleLabel text=\"2\"", lines);
            Assert.DoesNotContain("  MiddleLabel text=\"3\"", lines);
            Assert.Contains("exercise complete ModularioWackMoleCountTasksManager", lines);
        }

        [Fact]
        public void WackMoleWordExerciseAsksTheConfiguredWords()
        {
            var game = Play.Start();
            var lines = game.Run("module ModularioWackMoleWordTasksManager Words=dog,sun", "wait 6");
            // Sorting the returned words makes the check independent of the order they were asked
            // in.
            Assert.Equal(new[] { "dog", "sun" }, FerrisWheelVowelMoleTests.SolveWords(game, 2, lines).OrderBy(w => w));
            Assert.Contains("exercise complete ModularioWackMoleWordTasksManager", game.Run("wait 4"));
        }
    }
}
