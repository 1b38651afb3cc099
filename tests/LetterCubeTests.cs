/*
 * Drives learn sounds and build letter blocks on the letter cube, plus the learn sounds module
 * exercise, through the scripted game host. Open starts a run with the float chosen, lets an
 * optional action rewrite saved options in the start's prepare step, then taps Play and the game's
 * strip button. The Options property reads the application's current options, so tests can both
 * set and check saved progress. A leftward swipe on the table turns the cube one face, and Turns
 * repeats it with a pause after each turn.
 */
using System;
using System.Linq;
using Host;
using Xunit;
using Options = phonics.Scripts.DataStorage.AppOptions;

namespace Tests
{
    /// <summary>
    /// Learn sounds and build letter blocks on the letter cube, and the learn sounds module
    /// exercise.
    /// </summary>
    public class LetterCubeTests
    {
        #region Helpers
        /// <summary>
        /// This swipe moves -100 in x on the table and turns the cube one face.
        /// </summary>
        private const string Turn = "swipe Table -100 0";
        /// <summary>
        /// These two sounds tell a sticker placed onto the cube apart from one that falls.
        /// </summary>
        private const string Place = "sound Sounds/first_letter_sound/first_letter_sound_item_place_to_cube_CORRECTED";
        private const string Fall = "sound Sounds/first_letter_sound/first_letter_sound_item_fall_CORRECTED2";

        private static Options Options
        {
            // Read on each access, so it always gives the current run's options.
            get { return phonics.Scripts.Application.AppOptions; }
        }

        /// <summary>From the start menu into the game behind that strip button, the float chosen.</summary>
        private static Game Open(string button, Action<Options> saved = null)
        {
            // The saved action receives the options inside the prepare step, so its changes are in
            // place before the game starts.
            var game = Play.Start(() =>
            {
                Play.FloatChosen("[]");
                if (saved != null)
                {
                    saved(Options);
                }
            });
            // Two seconds are given for the start menu and three for the game page.
            game.Run("tap PlayButton", "wait 2", "tap " + button, "wait 3");
            return game;
        }

        /// <summary>Swipes that turn the cube one face each.</summary>
        private static string[] Turns(int count)
        {
            // The swipe and a two-second wait are repeated count times; Turns(2) gives swipe,
            // wait, swipe, wait.
            return Enumerable.Repeat(new[] { Turn, "wait 2" }, count).SelectMany(c => c).ToArray();
        }

        /// <summary>The sticker that shows that picture, or one that does not.</summary>
        private static string Sticker(Game game, string picture, bool showing = true)
        {
            // This finds the first Answers line with a texture whose line ends in "/" + picture,
            // or doesn't when showing is false. The sticker's name is that line's first
            // space-separated word.
            return game.Run("show").First(l => l.StartsWith("  Answers") && l.Contains(" texture=") && l.EndsWith("/" + picture) == showing)
                .Trim().Split(' ')[0];
        }
        #endregion

        #region Learn sounds
        [Fact]
        public void LearnSoundsVoicesEachFaceThenFinishesLetter()
        {
            var game = Open("LearnSoundsPageButton");
            // The turn instruction is voiced within 16 seconds.
            Assert.Contains("sound Sounds/shared/Cube1+Cube2/turn_the_letter_cube", game.Run("wait 16"));
            // Four turns voice a_1 to a_4 in order. Then one balloon and one star show, and letter
            // 1 is unlocked.
            var lines = game.Run(Turns(4).Concat(new[] { "wait 6", "show" }).ToArray());
            var faces = lines.Where(l => l.StartsWith("sound Sounds/a_")).ToList();
            Assert.Equal(new[] { "sound Sounds/a_1", "sound Sounds/a_2", "sound Sounds/a_3", "sound Sounds/a_4" }, faces);
            Assert.Contains("  Baloons0", lines);
            Assert.DoesNotContain("  Baloons1", lines);
            Assert.Contains("  Star0 sprite=star_full", lines);
            Assert.Equal(1, Options.LearnSounds_LastUnlockedLetter);

            // With the last unlocked letter at 1, b shows with Prev but without Next, and the
            // current index is saved as 1.
            var next = game.Run("tap NextButton", "wait 3", "show");
            Assert.Contains("sound Sounds/b_1", next);
            Assert.Contains("  PrevButton sprite=prev_normal", next);
            Assert.DoesNotContain(next, l => l.StartsWith("  NextButton"));
            Assert.Equal(1, Options.LearnSounds_CurrentLetterIndex);
            Assert.Contains("sound Sounds/a_1", game.Run("tap PrevButton", "wait 3"));
            Play.NoError(game.Lines);
        }

        [Fact]
        public void AllLettersOpenResumesSavedLetterAndPrevWrapsToLast()
        {
            // All 26 letters are unlocked and b is saved as current. Tapping the table resumes b,
            // Prev goes to a, and Prev again wraps to z.
            var game = Open("LearnSoundsPageButton", o =>
            {
                o.LearnSounds_LastUnlockedLetter = 26;
                o.LearnSounds_CurrentLetterIndex = 1;
            });
            Assert.Contains("sound Sounds/b_1", game.Run("tap Table", "wait 1"));
            Assert.Contains("sound Sounds/a_1", game.Run("tap PrevButton", "wait 3"));
            Assert.Contains("sound Sounds/z_1_US", game.Run("tap PrevButton", "wait 3"));
        }

        [Fact]
        public void TapOnCubeVoicesItsFaceOnce()
        {
            var game = Open("LearnSoundsPageButton", o =>
            {
                o.LearnSounds_LastUnlockedLetter = 26;
                o.LearnSounds_CurrentLetterIndex = 25;
            });
            game.Run("tap Table", "wait 2");
            // After the tap has voiced z, a short swipe of 10 in x must voice it exactly once.
            Assert.Single(game.Run("swipe Table -10 0", "wait 2"), "sound Sounds/z_1_US");
        }

        [Fact]
        public void ReplayingOlderLetterKeepsProgress()
        {
            var game = Open("LearnSoundsPageButton", o => o.LearnSounds_LastUnlockedLetter = 3);
            // Two Prev taps move back to an older letter. Three turns then voice b_4, while the
            // unlocked letter stays 3.
            var lines = game.Run(new[] { "tap PrevButton", "wait 3", "tap PrevButton", "wait 3" }.Concat(Turns(3)).Concat(new[] { "wait 6" }).ToArray());
            Assert.Contains("sound Sounds/b_4", lines);
            Assert.Equal(3, Options.LearnSounds_LastUnlockedLetter);
        }

        [Fact]
        public void FinishedCycleOpensDecoratingPage()
        {
            // With the reward count set to 2, finishing this letter's four faces opens the
            // decorating page.
            var game = Open("LearnSoundsPageButton", o => o.LearnSounds_PassedLettersCountToReward = 2);
            Assert.Contains("page DecoratingPlatformPage", game.Run(Turns(4).Concat(new[] { "wait 6" }).ToArray()));
        }

        [Fact]
        public void ModuleRunsConfiguredLetterAsOneExercise()
        {
            var game = Play.Start();
            // The module's letter m replaces a. The page shows a module home button and no Next
            // button.
            var lines = game.Run(new[] { "module ModularioLearnSoundsTasksManager Letter=m", "wait 3" }.Concat(Turns(4)).Concat(new[] { "wait 6", "show" }).ToArray());
            Assert.Contains("sound Sounds/m_4", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("sound Sounds/a_"));
            Assert.Contains("exercise complete ModularioLearnSoundsTasksManager", lines);
            Assert.Contains("  ModuleHomeButton sprite=home_normal", lines);
            Assert.DoesNotContain(lines, l => l.StartsWith("  NextButton"));

            // A second exercise plays its own letter, on a page of its own.
            var second = game.Run(new[] { "module ModularioLearnSoundsTasksManager Letter=b", "wait 3" }.Concat(Turns(4)).Concat(new[] { "wait 6" }).ToArray());
            // The second exercise must not voice any of m's faces.
            Assert.Contains("sound Sounds/b_4", second);
            Assert.DoesNotContain(second, l => l.StartsWith("sound Sounds/m_"));
            Assert.Contains("exercise complete ModularioLearnSoundsTasksManager", second);
            Play.NoError(game.Lines);
        }
        #endregion

        #region Build letter blocks
        [Fact]
        public void BuildBlocksTakesRightStickersLightsLampAndGoesToNextLetter()
        {
            var game = Open("BuildLetterBlocksPageButton");
            // Tapping the table starts the stickers. A sticker that doesn't show a_2, dropped on
            // the cube, falls and is not placed.
            game.Run("tap Table", "wait 1");
            var wrong = game.Run("drag " + Sticker(game, "a_2", false) + " Table", "wait 1");
            Assert.Contains(Fall, wrong);
            Assert.DoesNotContain(Place, wrong);
            // The drag hint is voiced within 11 seconds.
            Assert.Contains("sound Sounds/BuildLetterBlocks/drag_the_sticker", game.Run("wait 11"));
            game.Run("wait 3");
            // For a_2 to a_4, the showing sticker is dropped on the cube and the cube is turned to
            // the next face, and each drop plays the place sound.
            for (var picture = 2; picture <= 4; picture++)
            {
                Assert.Contains(Place, game.Run("drag " + Sticker(game, "a_" + picture) + " Table", "wait 3", Turn, "wait 2"));
            }
            var done = game.Run("wait 4", "show");
            // After this, the first lamp is on, the second is off, and letter 1 is unlocked.
            Assert.Contains("  Lamps0 sprite=lamp_on", done);
            Assert.Contains("  Lamps1 sprite=lamp_off", done);
            Assert.Contains("  Star0 sprite=star_full", done);
            Assert.Equal(1, Options.BuildBlocks_LastUnlockedLetter);
            // Next only goes on: it does not also swipe the cube, which would say its face again.
            var next = game.Run("tap NextButton", "wait 4");
            // Next voices b_1 and nothing from a.
            Assert.Contains("sound Sounds/b_1", next);
            Assert.DoesNotContain(next, l => l.StartsWith("sound Sounds/a_"));
            Play.NoError(game.Lines);
        }

        [Fact]
        public void TurningBackToFilledFaceSaysItsWord()
        {
            var game = Open("BuildLetterBlocksPageButton");
            // After face a_2 is filled and the cube turned on, a swipe the other way voices a_2
            // again.
            game.Run("tap Table", "wait 1", "drag " + Sticker(game, "a_2") + " Table", "wait 3", Turn, "wait 2");
            Assert.Contains("sound Sounds/a_2", game.Run("swipe Table 100 0", "wait 2"));
        }

        [Fact]
        public void StickerOnFilledFaceOrAwayFromCubeFallsBack()
        {
            var game = Open("BuildLetterBlocksPageButton");
            // After the tap, the cube is swiped back once. Dropping the a_2 sticker there plays
            // the empty side hint and does not place it.
            game.Run("tap Table", "wait 1", "swipe Table 100 0", "wait 2");
            var right = Sticker(game, "a_2");
            var filled = game.Run("drag " + right + " Table", "wait 1");
            Assert.Contains("sound Sounds/BuildLetterBlocks/empty_side_hint", filled);
            Assert.DoesNotContain(Place, filled);
            // After a turn, dropping the same sticker on the home button makes it fall without
            // being placed.
            var away = game.Run(Turn, "wait 2", "drag " + right + " HomeButton", "wait 1");
            Assert.Contains(Fall, away);
            Assert.DoesNotContain(Place, away);
        }
        #endregion
    }
}
