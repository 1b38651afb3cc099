/*
 * Drives the rewards flow through the host's typed commands and checks the printed lines, scene
 * objects and saved options. Most tests build saved float data as JSON text with Float and
 * Stickers, start a game already on that float through Win, which turns on the debug corner and
 * taps a game page's Win button, then drag or swipe stickers and check sounds, the counter text,
 * positions and AppOptions.Rewards_Decorations. The more games and bundle tests also live here;
 * the bundle tests reduce a run's output with Bundles before comparing exact sequences. All tests
 * share the static AppOptions, so they rely on the assembly setting in Play.cs that turns off
 * parallel test runs.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Boomlagoon.JSON;
using phonics.Scripts.Pages;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A won sticker on the float, the finished float's parade, a new float.</summary>
    public class RewardsTests
    {
        #region Helpers
        /// <summary>
        /// Boat sticker ids in activity order: Float takes index activity minus one, so activity 1
        /// is boat_flag and activity 8 is boat_lantern, which appear in the scene as "decoration"
        /// plus the id.
        /// </summary>
        private static readonly string[] Boat =
            { "boat_flag", "boat_anchor", "boat_wheel", "boat_lifebuoy", "boat_sail", "boat_fish", "boat_star", "boat_lantern" };
        /// <summary>
        /// Train sticker ids in the same activity order, used for the second finished float in the
        /// My Floats test.
        /// </summary>
        private static readonly string[] Train =
            { "train_chimney", "train_bell", "train_whistle", "train_lamp", "train_flag", "train_clock", "train_star", "train_balloon" };
        /// <summary>
        /// Every activity id from 1 to 8, which gives a float with all eight stickers, that is a
        /// finished one.
        /// </summary>
        private static readonly int[] All = { 1, 2, 3, 4, 5, 6, 7, 8 };

        /// <summary>The saved entry of a float with the stickers of these activities (ids "1".."8") on it.</summary>
        private static string Float(string id, string[] stickers, params int[] activities)
        {
            // Each activity a becomes one decoration with sticker stickers[a - 1], position [0,0],
            // depth a + 3 and activityId a as text; activity 2 gives boat_anchor, depth 5,
            // activityId "2". An activity outside 1..8 throws on the array index, and no
            // activities give an empty decorations array.
            var items = activities.Select(a => "{\"id\":\"" + stickers[a - 1] + "\",\"attachedPosition\":[0,0],\"depth\":" + (a + 3) + ",\"activityId\":\"" + a + "\"}");
            // Wraps the decorations in the float's object under the given id, the shape the game
            // saves per float.
            return "{\"id\":\"" + id + "\",\"decorations\":[" + string.Join(",", items) + "]}";
        }

        /// <summary>Saved options of float "1" with the stickers of these activities on it.</summary>
        private static string Stickers(params int[] activities)
        {
            // Stickers(1) is float "1" holding only boat_flag; the locked-activity test compares
            // the saved options with this same text after removing spaces.
            return "[" + Float("1", Boat, activities) + "]";
        }

        /// <summary>A game on float "1" with these stickers, won from the debug "Win" button.</summary>
        private static Host.Game Win(string decorations, string gameButton = "LearnSoundsPageButton")
        {
            // The prepare callback writes the options before the game starts, so the float is
            // already chosen and the select page opens on its strip rather than the float menu.
            var game = Play.Start(() => Play.FloatChosen(decorations));
            // DebugCorner is tapped on the start menu so the game page shows its Win button; the
            // waits let each page change finish, and the last one leaves the won game on the
            // decorating page.
            game.Run("tap DebugCorner", "tap PlayButton", "wait 3", "tap " + gameButton, "wait 2", "tap Win", "wait 2.5");
            return game;
        }

        /// <summary>
        /// Local position, relative to the parent, so the checks do not depend on where the parent
        /// sits on screen.
        /// </summary>
        private static Vector3 Local(Host.Game game, string name)
        {
            return game.Find(name).transform.localPosition;
        }
        #endregion

        /// <summary>
        /// The first run wins the default LearnSounds game, whose sticker is boat_flag with
        /// activityId "1"; a second run loads what the first saved and finds the sticker still on
        /// the float.
        /// </summary>
        [Fact]
        public void WonStickerGoesOnTheFloatAndIsSaved()
        {
            var game = Win("[]");
            // Only the last page line counts, so pages passed on the way do not matter.
            Assert.Equal("page DecoratingPlatformPage", game.Lines.Last(l => l.StartsWith("page ")));
            // The drop sound and the "1/8" counter show the sticker attached.
            var drop = game.Run("drag decorationboat_flag _currentPlatform", "wait 1", "show");
            Assert.Contains("sound Sounds/Rewards/drop_item", drop);
            Assert.Contains("  AttachedItemsDisplay text=\"1/8\"", drop);
            Assert.Contains("page SelectGamePage", game.Run("tap NextButton", "wait 1"));
            var saved = phonics.Scripts.Application.AppOptions.Rewards_Decorations;
            // Spaces are stripped before matching so the check holds whatever spacing the saved
            // JSON uses.
            Assert.Contains("\"activityId\":\"1\"", saved.Replace(" ", ""));

            // Winning another game from the saved text still shows 1/8 and the flag under
            // _currentPlatform, so the count comes from the loaded sticker, not a new drop.
            var again = Win(saved, "BuildLetterBlocksPageButton");
            Assert.Contains("  AttachedItemsDisplay text=\"1/8\"", again.Run("show"));
            Assert.Equal("_currentPlatform", again.Find("decorationboat_flag").transform.parent.name);
            // Both runs' lines are checked for error output.
            Play.NoError(game.Lines.Concat(again.Lines));
        }

        [Fact]
        public void StickerDroppedOffTheFloatReturns()
        {
            var game = Win("[]");
            // Dropped on the counter rather than the float: no drop sound, the count stays 0/8,
            // and the sticker is back at local (-420, 0, 0).
            var lines = game.Run("drag decorationboat_flag AttachedItemsDisplay", "wait 1", "show");
            Assert.DoesNotContain("sound Sounds/Rewards/drop_item", lines);
            Assert.Contains("  AttachedItemsDisplay text=\"0/8\"", lines);
            Assert.Equal(new Vector3(-420f, 0f, 0f), Local(game, "decorationboat_flag"));
        }

        [Fact]
        public void StickerWithOnlyItsTopOnTheFloatGoesOn()
        {
            var game = Win("[]");
            var sticker = game.Find("decorationboat_flag");
            // NGUI world corners run bottom-left, top-left, top-right, bottom-right, so
            // corners[1].y - corners[0].y is the sticker's height in world units.
            var corners = sticker.GetComponent<NGUI.Scripts.UI.UISprite>().worldCorners;
            // The centre a quarter of the sticker's height below the float's attaching area (y -150).
            var target = game.Find("_currentPlatform").transform.TransformPoint(new Vector3(0f, -150f)) - new Vector3(0f, (corners[1].y - corners[0].y) / 4f);
            // The move is the screen-space distance from the sticker to the target, since swipe
            // takes pixel offsets; the casts truncate it to whole pixels.
            var move = Camera.main.WorldToScreenPoint(target) - Camera.main.WorldToScreenPoint(sticker.transform.position);
            // With the centre a quarter height below y -150, only the top quarter of the sticker
            // is over the attaching area, and the drop sound shows that is enough.
            Assert.Contains("sound Sounds/Rewards/drop_item", game.Run("swipe decorationboat_flag " + (int)move.x + " " + (int)move.y, "wait 1"));
        }

        [Fact]
        public void StickerMovedOnTheFloatReturnsToItsNewPlace()
        {
            var game = Win("[]");
            // Attaches the sticker, then shifts it 100 pixels right while it stays on the float.
            game.Run("drag decorationboat_flag _currentPlatform", "wait 1", "swipe decorationboat_flag 100 0", "wait 1");
            var moved = Local(game, "decorationboat_flag");
            // Dragging it 400 pixels down takes it off the float; it must return to the shifted
            // place, not to where it was first dropped.
            game.Run("swipe decorationboat_flag 0 -400", "wait 1");
            Assert.Equal(moved, Local(game, "decorationboat_flag"));
            // First float, its first decoration, then its attachedPosition pair.
            var saved = JSONArray.Parse(phonics.Scripts.Application.AppOptions.Rewards_Decorations)[0].Obj["decorations"].Array[0].Obj["attachedPosition"].Array;
            // Saved x equals the local x to three decimals, so positions are saved in the
            // sticker's local units.
            Assert.Equal(moved.x, (float)saved[0].Number, 3);
        }

        [Fact]
        public void ActivityWhoseStickerIsOnTheFloatIsLocked()
        {
            // Float "1" already holds activity 1's sticker and the default LearnSounds game is won
            // again.
            var game = Win(Stickers(1));
            // The four-second wait lets the refusal play out and the game go back to the select
            // page.
            var lines = game.Run("drag decorationboat_anchor _currentPlatform", "wait 4", "show");
            Assert.DoesNotContain("sound Sounds/Rewards/drop_item", lines);
            Assert.Contains("sound Sounds/Rewards/Rewards_Sticker_already_got", lines);
            Assert.Equal("page SelectGamePage", lines.Last(l => l.StartsWith("page ")));
            // The saved options keep exactly the starting text, so the refused drag saved nothing.
            Assert.Equal(Stickers(1).Replace(" ", ""), phonics.Scripts.Application.AppOptions.Rewards_Decorations.Replace(" ", ""));
        }

        [Fact]
        public void EighthStickerFinishesTheFloatAndItParades()
        {
            // Seven stickers are on and only activity 1 is missing, so boat_flag from the
            // LearnSounds win is the eighth.
            var game = Win(Stickers(2, 3, 4, 5, 6, 7, 8));
            var last = game.Run("drag decorationboat_flag _currentPlatform", "wait 1", "show");
            Assert.Contains("  AttachedItemsDisplay text=\"8/8\"", last);
            Assert.Contains("  ParadeButton", last);

            // The float waits off the left edge, then crosses to the music, with its stickers; no
            // firework shows until one at its end.
            Assert.Contains("page PlatformParadePage", game.Run("tap ParadeButton", "wait 1"));
            var platform = game.Find("PlatformWidget").transform;
            var sticker = game.Find("decorationboat_lantern").transform;
            // The lantern's x offset from the platform is kept to check later that the stickers
            // travel with it.
            var offset = sticker.position.x - platform.position.x;
            // A platform x below -Camera.main.aspect is taken as off the left edge.
            Assert.True(platform.position.x < -Camera.main.aspect);
            // The parade page's firework particle systems, checked through their emission flag.
            var fireworks = game.Scene.Page<PlatformParadePage>().Fireworks;
            // After 10 seconds no firework emits yet; after 9 more, the music and the firework log
            // have played, the platform is past half the aspect to the right, the sticker offset
            // is unchanged and exactly one firework emits.
            var parade = game.Run("wait 10");
            Assert.DoesNotContain(fireworks, f => f.enableEmission);
            parade.AddRange(game.Run("wait 9"));
            Assert.Contains("sound Sounds/Rewards/parade_music", parade);
            Assert.Contains("log ShowFirewords", parade);
            Assert.True(platform.position.x > Camera.main.aspect / 2);
            Assert.Equal(offset, sticker.position.x - platform.position.x, 3);
            Assert.Single(fireworks, f => f.enableEmission);

            // Escape leads to the select page, which asks for a new float.
            Assert.Contains("  _platformButtons0", game.Run("key Escape", "wait 3", "show"));
            // The flag is set again after a finished float, so the next select page shows the
            // float menu.
            Assert.True(phonics.Scripts.Application.AppOptions.Rewards_NeedChoosePlatform);
            Play.NoError(game.Lines);
        }

        [Fact]
        public void NewFloatIsChosenAndMyFloatsParadesThePickedOne()
        {
            var game = Play.Start(() =>
            {
                // Boat as "1" and train as "2", both finished, with the flag set so PlayButton
                // leads to the float menu.
                Play.FloatChosen("[" + Float("1", Boat, All) + "," + Float("2", Train, All) + "]");
                phonics.Scripts.Application.AppOptions.Rewards_NeedChoosePlatform = true;
            });
            // Tapping a float shows its assembled picture before Done is tapped.
            var menu = game.Run("tap PlayButton", "wait 3", "tap _platformButtons2", "wait 1", "show");
            Assert.Contains("  _assembledSprite", menu);
            var strip = game.Run("tap DoneButton", "wait 3", "show");
            // Button _platformButtons2 gives id "3", one more than its index, as _platformButtons0
            // gives "1" in the select tests.
            Assert.Equal("3", phonics.Scripts.Application.AppOptions.Rewards_CurrentPlatformId);
            Assert.Contains("  MyFloatsButton", strip);

            // One button per finished float, each with its own platform and stickers.
            var floats = game.Run("tap MyFloatsButton", "wait 1", "show");
            // The second finished float's button shows the train platform; with two finished
            // floats there is no third button.
            Assert.Contains("  _floatButtons1 texture=Images/Rewards/Platforms/Train/platform", floats);
            Assert.Contains("  decorationtrain_balloon sprite=train_balloon", floats);
            Assert.DoesNotContain("  _floatButtons2", floats);
            var parade = game.Run("tap _floatButtons1", "wait 1", "show");
            Assert.Contains("page PlatformParadePage", parade);
            Assert.Contains("  PlatformWidget texture=Images/Rewards/Platforms/Train/platform", parade);
            Assert.Contains("  decorationtrain_balloon sprite=train_balloon", parade);
            // The parade shows only the picked float, so no boat sticker appears.
            Assert.DoesNotContain("  decorationboat_lantern sprite=boat_lantern", parade);
            Play.NoError(game.Lines);
        }
    }

    /// <summary>The more games page.</summary>
    public class MoreGamesTests
    {
        [Fact]
        public void MoreGamesListsAppsOpensThemAndEscapeGoesBack()
        {
            // UsedFourHours is needed because the start menu shows MoreGamesButton only after
            // enough use.
            var game = Play.Start(Play.UsedFourHours);
            var page = game.Run("tap MoreGamesButton", "wait 1", "show");
            Assert.Contains("  example.app.letters text=\"Letters\"", page);
            // Tapping an app asks the device to open it, by the app's object name.
            Assert.Contains("native ShowOtherApp example.app.numbers", game.Run("tap example.app.numbers"));
            Assert.Contains("page StartMenuPage", game.Run("key Escape", "wait 1"));
            // A second visit still opens the apps.
            Assert.Contains("native ShowOtherApp example.app.shapes", game.Run("tap MoreGamesButton", "wait 1", "tap example.app.shapes"));
        }
    }

    /// <summary>The module starter and the bundles each page or exercise needs.</summary>
    public class BundleTests
    {
        [Fact]
        public void NavigationLoadsAndUnloadsThePagesBundles()
        {
            var game = Play.Start(() => Play.FloatChosen("[]"));
            // Start loads ui, the start page's bundle and menus before the page shows.
            Assert.Equal(new[] { "log load bundle ui", "log load bundle StartMenuPage", "log load bundle menus", "page StartMenuPage" }, Bundles(game.Lines));
            // Going to the select page unloads only the start page's bundle; menus stays loaded
            // for the next menu page.
            Assert.Equal(new[] { "log unload bundle StartMenuPage", "log load bundle SelectGamePage", "page SelectGamePage" },
                Bundles(game.Run("tap PlayButton", "wait 3")));
            // A game page unloads both the select page's bundle and menus; Escape loads them
            // again.
            Assert.Equal(new[] { "log unload bundle SelectGamePage", "log unload bundle menus", "log load bundle LearnSoundsPage", "page LearnSoundsPage" },
                Bundles(game.Run("tap LearnSoundsPageButton", "wait 2")));
            Assert.Equal(new[] { "log unload bundle LearnSoundsPage", "log load bundle SelectGamePage", "log load bundle menus", "page SelectGamePage" },
                Bundles(game.Run("key Escape", "wait 1")));
            Play.NoError(game.Lines);
        }

        [Fact]
        public void MissingBundleIsAnErrorAndStaysUnloaded()
        {
            var game = Play.Start(() => Play.FloatChosen("[]"));
            // Adds a bundle name with no file behind it to the select page's loading rule.
            var loader = Object.FindObjectOfType<phonics.Scripts.StreamingAssetsLoader>();
            loader.Rules.Find(r => r.Page is SelectGamePage).Bundles.Add("nofile");
            var missing = System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, "nofile");
            // The failed open is logged with the full streaming assets path and the page still
            // opens.
            Assert.Equal(new[] { "log unload bundle StartMenuPage", "log load bundle SelectGamePage", "log Unable to open archive file: " + missing, "page SelectGamePage" },
                Bundles(game.Run("tap PlayButton", "wait 3")));
            // The missing bundle was never loaded, so leaving the page does not try to unload it.
            Assert.DoesNotContain("log unload bundle nofile", game.Run("tap LearnSoundsPageButton", "wait 2"));
        }

        [Fact]
        public void ResourcesLoadTypeLoadsNoBundles()
        {
            // The inspector entry sets the Application.LoadType field, so assets come from
            // resources and no bundle is loaded or unloaded.
            var inspector = new Dictionary<string, object> { { "Application.LoadType", EntryPointBase.ResourcesLoadType.Resources } };
            var game = Play.Start(() => Play.FloatChosen("[]"), inspector);
            game.Run("tap PlayButton", "wait 3");
            Assert.DoesNotContain(game.Lines, l => l.Contains(" bundle "));
        }

        [Fact]
        public void ModuleStarterNamesNoBundles()
        {
            var starter = ScriptableObject.CreateInstance<ModuleStarter>();
            // The starter returns null for this module, naming no bundles.
            Assert.Null(starter.GetModuleAssetBundles("phonics", "LearnSounds", new JSONObject()));
        }

        private static string[] Bundles(IEnumerable<string> lines)
        {
            // Keeps bundle lines, archive errors and page changes in their printed order, the
            // sequence the tests compare exactly.
            return lines.Where(l => l.Contains(" bundle ") || l.Contains("archive") || l.StartsWith("page ")).ToArray();
        }
    }
}
