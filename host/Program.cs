using System;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: builds the scene the game expects, then turns each typed line into input for
    /// the frame loop until "quit" or the end of the input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var game = new Game();
            game.Start(KeepPrefs);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!game.Execute(line))
                {
                    break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Keeps the saved options between runs, as a device does: in the file the setting
        /// PHONICS_PREFS names, else in .phonics-prefs in the user's home folder.
        /// </summary>
        public static void KeepPrefs()
        {
            var path = Environment.GetEnvironmentVariable("PHONICS_PREFS");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".phonics-prefs");
            }
            PlayerPrefs.KeepInFile(path);
        }
    }
}
