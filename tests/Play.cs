using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Plays the game through the host as a person would, with the host's typed commands.
    /// </summary>
    public static class Play
    {
        /// <summary>A fresh run of the game, quiet on the console.</summary>
        public static Game Start(Action prepare = null, IDictionary<string, object> inspector = null)
        {
            var game = new Game { Output = null };
            game.Start(prepare, inspector);
            return game;
        }

        /// <summary>Runs the commands and returns only the lines they printed.</summary>
        public static List<string> Run(this Game game, params string[] commands)
        {
            var before = game.Lines.Count;
            foreach (var command in commands)
            {
                game.Execute(command);
            }
            return game.Lines.Skip(before).ToList();
        }

        /// <summary>From the start menu to the select page, choosing the first float on first use.</summary>
        public static List<string> ToSelectPage(this Game game)
        {
            return game.Run("tap PlayButton", "wait 10", "tap _platformButtons0", "wait 1", "tap DoneButton", "wait 6");
        }

        /// <summary>Saved options of a player who has used the game for four hours.</summary>
        public static void UsedFourHours()
        {
            phonics.Scripts.Application.AppOptions.FirstStartTime = DateTime.UtcNow.AddHours(-4);
        }

        public static void FloatChosen(string decorationsJson)
        {
            var options = phonics.Scripts.Application.AppOptions;
            options.Rewards_CurrentPlatformId = "1";
            options.Rewards_NeedChoosePlatform = false;
            options.Rewards_Decorations = decorationsJson;
        }

        public static void NoError(IEnumerable<string> lines)
        {
            Assert.DoesNotContain(lines, l => l.StartsWith("error") || l.Contains("Exception"));
        }
    }
}
