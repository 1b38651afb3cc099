/*
 * Checks the start menu through the host: music and its button, the volume label, the debug Win
 * button, and the promo buttons that need hours of use and external links. Most tests start a
 * fresh game; UsedFourHours backdates the first start so promo buttons show. The promo test
 * instead keeps prefs in a temp file between runs, edits the saved first start time between them,
 * and clears the variable and file in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>The start and the start menu.</summary>
    public class StartTests
    {
        /// <summary>
        /// The start menu music line, which also shows the music playing again after it is turned
        /// back on.
        /// </summary>
        private const string Music = "sound Sounds/Sound effects/main_menu_+_all/main_menu_music";

        [Fact]
        public void StartShowsStartMenuWithMusic()
        {
            var game = Play.Start();
            Assert.Contains("page StartMenuPage", game.Lines);
            Assert.Contains(Music, game.Lines);
            Play.NoError(game.Lines);
        }

        [Fact]
        public void MusicButtonTurnsMusicOffAndOn()
        {
            var game = Play.Start();
            // Each tap flips the music; show prints the button's sprite.
            var off = game.Run("tap MusicButton", "show");
            Assert.Contains("  MusicButton sprite=sound_off_normal", off);
            Assert.DoesNotContain(Music, off);
            var on = game.Run("tap MusicButton", "show");
            Assert.Contains("  MusicButton sprite=sound_on_normal", on);
            Assert.Contains(Music, on);
        }

        [Fact]
        public void VolumeSliderLabelFollowsTheSlider()
        {
            var game = Play.Start();
            // A 50-pixel swipe moves the slider, and the label must then start with 75.
            var lines = game.Run("swipe VolumeSlider 50 0", "show");
            Assert.Contains(lines, l => l.StartsWith("  Percentage text=\"75"));
        }

        [Fact]
        public void DebugCornerShowsWinButtonOnGamePages()
        {
            var game = Play.Start();
            // The debug corner is tapped on the start menu, before reaching the game page.
            game.Run("tap DebugCorner");
            game.ToSelectPage();
            var lines = game.Run("tap LearnSoundsPageButton", "wait 2", "show");
            Assert.Contains("page LearnSoundsPage", lines);
            Assert.Contains("  button Win", lines);

            // A second game without the tap gets no Win button.
            var plain = Play.Start();
            plain.ToSelectPage();
            Assert.DoesNotContain("  button Win", plain.Run("tap LearnSoundsPageButton", "wait 2", "show"));
        }

        [Fact]
        public void PromoButtonsNeedThreeHoursAndExternalLinks()
        {
            var promo = new[] { "  FullVersionButton", "  RateUsButton", "  NextStepButton", "  MoreGamesButton" };
            // A unique temp prefs file per run; PHONICS_PREFS points the host at it so the three
            // starts below share saved options.
            var path = Path.Combine(Path.GetTempPath(), "phonics-prefs-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PHONICS_PREFS", path);
            try
            {
                var first = Play.Start(Program.KeepPrefs).Run("show");
                Assert.Empty(promo.Intersect(first));

                // Between the runs, the saved first start moves four hours back.
                var lines = File.ReadAllLines(path);
                // The line reads "string FirstStartTime <ticks>", so the third space-separated
                // field is the ticks.
                var index = Array.FindIndex(lines, l => l.StartsWith("string FirstStartTime "));
                // Four hours back is 144,000,000,000 ticks, past the three hours the promo buttons
                // need.
                var ticks = long.Parse(lines[index].Split(' ')[2]) - TimeSpan.FromHours(4).Ticks;
                lines[index] = "string FirstStartTime " + ticks;
                File.WriteAllLines(path, lines);

                var second = Play.Start(Program.KeepPrefs).Run("show");
                Assert.All(promo, button => Assert.Contains(button, second));

                // Even after four hours, ShowExternalLinks set to false hides every promo button.
                var noLinks = Play.Start(Program.KeepPrefs, new Dictionary<string, object> { { "Application.ShowExternalLinks", false } })
                    .Run("show");
                Assert.Empty(promo.Intersect(noLinks));
            }
            finally
            {
                // Clears the variable and deletes the file even on failure, so later starts use
                // the default prefs.
                Environment.SetEnvironmentVariable("PHONICS_PREFS", null);
                File.Delete(path);
            }
        }

        [Fact]
        public void FullVersionPromoStaysUnpaid()
        {
            var game = Play.Start(Play.UsedFourHours);
            // Yes asks the device to buy, but the purchase never completes, so the game stays
            // unpaid.
            var lines = game.Run("tap FullVersionButton", "wait 1", "tap YesButton", "wait 1");
            Assert.Contains("page Prefab FullVersion PopUp(Clone)", lines);
            Assert.Contains("native purchase full_version", lines);
            Assert.False(Assets.FenvilorLib.Unity3D.Application.EntryPointBase.Current.IsFullVersion);
        }

        [Fact]
        public void RateUsAsksTheDevice()
        {
            var game = Play.Start(Play.UsedFourHours);
            Assert.Contains("native RateThisApp", game.Run("tap RateUsButton"));
        }

        [Fact]
        public void NextStepPopupOpensOtherAppOrCloses()
        {
            var game = Play.Start(Play.UsedFourHours);
            // Yes asks the device to open another app and returns to the start menu.
            var yes = game.Run("tap NextStepButton", "wait 1", "tap YesButton", "wait 1");
            Assert.Contains("page Prefab NextStep PopUp(Clone)", yes);
            Assert.Contains(yes, l => l.StartsWith("native ShowOtherApp "));
            Assert.Equal("page StartMenuPage", yes.Last(l => l.StartsWith("page ")));

            // The cross closes the popup with no device call.
            var cross = game.Run("tap NextStepButton", "wait 1", "tap CancelCrossButton", "wait 1");
            Assert.DoesNotContain(cross, l => l.StartsWith("native"));
            Assert.Equal("page StartMenuPage", cross.Last(l => l.StartsWith("page ")));
        }

        [Fact]
        public void MoreGamesButtonOpensMoreGamesPage()
        {
            var game = Play.Start(Play.UsedFourHours);
            Assert.Contains("page MoreGamesPage", game.Run("tap MoreGamesButton", "wait 1"));
        }
    }
}
