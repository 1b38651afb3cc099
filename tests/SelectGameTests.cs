/*
 * Checks the select page through the host's commands: choosing a float on first use, opening games
 * or the full version popup, the checkmarks and highlight drawn from the current float's stickers,
 * and when My Floats shows. Saved builds the saved float JSON that tests write into AppOptions
 * before start, and Button reads a game button's component from the live scene for checks the
 * printed lines cannot show. The purchase test sets a store flag shared by the whole process and
 * resets it in finally.
 */
using System.Linq;
using Device;
using phonics.Scripts.Pages.SelectGame;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The select page, its strip of games, checkmarks, highlight, My Floats and the float menu.</summary>
    public class SelectGameTests
    {
        private static readonly string[] TrainStickers =
            { "train_chimney", "train_bell", "train_whistle", "train_lamp", "train_flag", "train_clock", "train_star", "train_balloon" };

        /// <summary>Saved stickers: float "1" with the first activity's sticker; float "2" finished when asked.</summary>
        private static string Saved(bool trainFinished)
        {
            // Float "1" holding only activity 1's sticker, the same shape and depth
            // RewardsTests.Float gives it.
            var boat = "{\"id\":\"1\",\"decorations\":[{\"id\":\"boat_flag\",\"attachedPosition\":[0,0],\"depth\":4,\"activityId\":\"1\"}]}";
            // Sticker i gets depth 4 + i and activityId i + 1, so train_balloon at index 7 has
            // depth 11 and activityId "8".
            var train = "{\"id\":\"2\",\"decorations\":[" + string.Join(",", TrainStickers.Select((id, i) =>
                "{\"id\":\"" + id + "\",\"attachedPosition\":[0,0],\"depth\":" + (4 + i) + ",\"activityId\":\"" + (i + 1) + "\"}")) + "]}";
            // Float "2" is added only when asked, making one finished float.
            return "[" + boat + (trainFinished ? "," + train : "") + "]";
        }

        private static GameButton Button(string name)
        {
            // GameObject.Find finds only active objects; a missing name returns null and the
            // GetComponent call throws.
            return GameObject.Find(name).GetComponent<GameButton>();
        }

        [Fact]
        public void FirstUseChoosesFloatThenShowsStrip()
        {
            var game = Play.Start();
            // On first use no float is chosen, so PlayButton opens the float menu with its sound
            // instead of the strip.
            var menu = game.Run("tap PlayButton", "wait 10", "show");
            Assert.Contains("sound Sounds/Rewards/Rewards_Float_Select", menu);
            Assert.Contains("  _platformButtons0", menu);
            Assert.DoesNotContain("  LearnSoundsPageButton", menu);

            // Done saves the choice: current float "1" and the need-to-choose flag cleared.
            var strip = game.Run("tap _platformButtons0", "wait 1", "tap DoneButton", "wait 6", "show");
            Assert.Contains("  LearnSoundsPageButton", strip);
            Assert.Equal("1", phonics.Scripts.Application.AppOptions.Rewards_CurrentPlatformId);
            Assert.False(phonics.Scripts.Application.AppOptions.Rewards_NeedChoosePlatform);
            Play.NoError(game.Lines);
        }

        [Fact]
        public void StripOpensGameOrFullVersionPromo()
        {
            var game = Play.Start();
            game.ToSelectPage();
            // A strip dragged past its first game springs back.
            game.Run("swipe LearnSoundsPageButton 300 0", "wait 1");
            // The strip's x is back at 0 after being pulled right past its first game.
            Assert.Equal(0f, game.Find("Strip").transform.localPosition.x);
            // Without the full version, WackMole opens the full version popup and not the game.
            var locked = game.Run("tap WackMolePageButton", "wait 1");
            Assert.Contains("page Prefab FullVersion PopUp(Clone)", locked);
            Assert.DoesNotContain("page WackMolePage", locked);

            // Escape closes the popup, and LearnSounds then opens normally.
            var open = game.Run("key Escape", "wait 1", "tap LearnSoundsPageButton", "wait 1");
            Assert.Contains("page LearnSoundsPage", open);
        }

        [Fact]
        public void PurchasedFullVersionOpensEveryGame()
        {
            // The purchase flag outlives this test's game, so finally sets it back for the tests
            // that expect an unpaid game.
            Store.SetPurchasedForTest("full_version", true);
            try
            {
                var game = Play.Start();
                game.ToSelectPage();
                Assert.Contains("page WackMolePage", game.Run("tap WackMolePageButton", "wait 1"));
            }
            finally
            {
                Store.SetPurchasedForTest("full_version", false);
            }
        }

        [Fact]
        public void CheckmarksAndHighlightFollowCurrentFloat()
        {
            var game = Play.Start(() => Play.FloatChosen(Saved(false)));
            game.Run("tap PlayButton", "wait 6");
            // Float "1" holds activity 1's sticker, so LearnSounds has its checkmark and
            // BuildLetterBlocks does not.
            Assert.True(Button("LearnSoundsPageButton").Checkmark.activeSelf);
            Assert.False(Button("BuildLetterBlocksPageButton").Checkmark.activeSelf);
            // The highlight animator runs on a game without a sticker and is off on the one that
            // has it.
            Assert.True(Button("BuildLetterBlocksPageButton").GetComponent<Animator>().enabled);
            Assert.False(Button("LearnSoundsPageButton").GetComponent<Animator>().enabled);
        }

        [Fact]
        public void MyFloatsShownOnlyWithFinishedFloat()
        {
            var none = Play.Start(() => Play.FloatChosen(Saved(false)));
            // With no finished float the My Floats button is absent.
            Assert.DoesNotContain("  MyFloatsButton", none.Run("tap PlayButton", "wait 2", "show"));

            var finished = Play.Start(() => Play.FloatChosen(Saved(true)));
            var lines = finished.Run("tap PlayButton", "wait 2", "show");
            Assert.Contains("  MyFloatsButton", lines);
            // Escape closes the floats' menu and stays on the page; the next Escape leaves it.
            var closed = finished.Run("tap MyFloatsButton", "wait 1", "key Escape", "wait 1", "show");
            Assert.DoesNotContain("page StartMenuPage", closed);
            Assert.DoesNotContain("  MyFloatsMenu", closed);
            Assert.Contains("  LearnSoundsPageButton", closed);
            Assert.Contains("page StartMenuPage", finished.Run("key Escape", "wait 1"));
        }
    }
}
