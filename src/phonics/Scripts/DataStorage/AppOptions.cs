using System;
using System.Globalization;
using UnityEngine;

namespace phonics.Scripts.DataStorage
{
    /// <summary>
    /// The game's settings and progress. Each property is read from and written straight to
    /// PlayerPrefs under its own name, so nothing is cached here and a value survives a restart.
    /// </summary>
    public class AppOptions
    {
        #region Settings

        /// <summary>
        /// Whether the start menu's music is on; on until the child turns it off.
        /// </summary>
        public bool PlayBackgroundSound
        {
            get { return GetBool("PlayBackgroundSound", true); }
            set { SetBool("PlayBackgroundSound", value); }
        }

        /// <summary>
        /// When the game was first started (UTC); DateTime.MinValue until then.
        /// </summary>
        public DateTime FirstStartTime
        {
            get
            {
                long ticks;
                var text = PlayerPrefs.GetString("FirstStartTime", string.Empty);
                return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
                    ? new DateTime(ticks, DateTimeKind.Utc)
                    : DateTime.MinValue;
            }
            set { PlayerPrefs.SetString("FirstStartTime", value.Ticks.ToString(CultureInfo.InvariantCulture)); }
        }

        #endregion

        #region Learn sounds

        /// <summary>
        /// The letter shown last, where the page resumes once every letter is unlocked.
        /// </summary>
        public int LearnSounds_CurrentLetterIndex
        {
            get { return PlayerPrefs.GetInt("LearnSounds_CurrentLetterIndex", 0); }
            set { PlayerPrefs.SetInt("LearnSounds_CurrentLetterIndex", value); }
        }

        /// <summary>
        /// One past the last finished letter (0 = only the first letter is open).
        /// </summary>
        public int LearnSounds_LastUnlockedLetter
        {
            get { return PlayerPrefs.GetInt("LearnSounds_LastUnlockedLetter", 0); }
            set { PlayerPrefs.SetInt("LearnSounds_LastUnlockedLetter", value); }
        }

        /// <summary>
        /// Letters finished towards the next reward.
        /// </summary>
        public int LearnSounds_PassedLettersCountToReward
        {
            get { return PlayerPrefs.GetInt("LearnSounds_PassedLettersCountToReward", 0); }
            set { PlayerPrefs.SetInt("LearnSounds_PassedLettersCountToReward", value); }
        }

        #endregion

        #region Build letter blocks

        /// <summary>
        /// The letter shown last, where the page resumes once every letter is unlocked.
        /// </summary>
        public int BuildBlocks_CurrentLetterIndex
        {
            get { return PlayerPrefs.GetInt("BuildBlocks_CurrentLetterIndex", 0); }
            set { PlayerPrefs.SetInt("BuildBlocks_CurrentLetterIndex", value); }
        }

        /// <summary>
        /// One past the last finished letter (0 = only the first letter is open).
        /// </summary>
        public int BuildBlocks_LastUnlockedLetter
        {
            get { return PlayerPrefs.GetInt("BuildBlocks_LastUnlockedLetter", 0); }
            set { PlayerPrefs.SetInt("BuildBlocks_LastUnlockedLetter", value); }
        }

        /// <summary>
        /// Cubes finished towards the next reward.
        /// </summary>
        public int BuildBlocks_PassedLevelsToReward
        {
            get { return PlayerPrefs.GetInt("BuildBlocks_PassedLevelsToReward", 0); }
            set { PlayerPrefs.SetInt("BuildBlocks_PassedLevelsToReward", value); }
        }

        #endregion

        #region Other games

        /// <summary>
        /// Rounds of pop letter bubbles passed towards the next reward.
        /// </summary>
        public int Bubbles_PassedLevelsToReward
        {
            get { return PlayerPrefs.GetInt("Bubbles_PassedLevelsToReward", 0); }
            set { PlayerPrefs.SetInt("Bubbles_PassedLevelsToReward", value); }
        }

        /// <summary>
        /// The word make words starts with on the next visit.
        /// </summary>
        public int MakeWords_CurrentWordIndex
        {
            get { return PlayerPrefs.GetInt("MakeWords_CurrentWordIndex", 0); }
            set { PlayerPrefs.SetInt("MakeWords_CurrentWordIndex", value); }
        }

        /// <summary>
        /// Words made towards the next reward.
        /// </summary>
        public int MakeWords_PassedLevelsToReward
        {
            get { return PlayerPrefs.GetInt("MakeWords_PassedLevelsToReward", 0); }
            set { PlayerPrefs.SetInt("MakeWords_PassedLevelsToReward", value); }
        }

        /// <summary>
        /// Bowling cards matched towards the next reward.
        /// </summary>
        public int Bowling_PassedLevelsToReward
        {
            get { return PlayerPrefs.GetInt("Bowling_PassedLevelsToReward", 0); }
            set { PlayerPrefs.SetInt("Bowling_PassedLevelsToReward", value); }
        }

        /// <summary>
        /// Ferris wheel words finished towards the next reward.
        /// </summary>
        public int FerrisWheel_PassedLevelsToReward
        {
            get { return PlayerPrefs.GetInt("FerrisWheel_PassedLevelsToReward", 0); }
            set { PlayerPrefs.SetInt("FerrisWheel_PassedLevelsToReward", value); }
        }

        /// <summary>
        /// Vowel ducks hit towards the next reward.
        /// </summary>
        public int IdentifyVowel_PassedLevelsToReward
        {
            get { return PlayerPrefs.GetInt("IdentifyVowel_PassedLevelsToReward", 0); }
            set { PlayerPrefs.SetInt("IdentifyVowel_PassedLevelsToReward", value); }
        }

        /// <summary>
        /// Whether the water gun intro has been shown (it is shown once).
        /// </summary>
        public bool IdentifyVowelIntroShowed
        {
            get { return GetBool("IdentifyVowelIntroShowed", false); }
            set { SetBool("IdentifyVowelIntroShowed", value); }
        }

        #endregion

        #region Rewards

        /// <summary>
        /// Id of the float being decorated; empty until one is chosen.
        /// </summary>
        public string Rewards_CurrentPlatformId
        {
            get { return PlayerPrefs.GetString("Rewards_CurrentPlatformId", string.Empty); }
            set { PlayerPrefs.SetString("Rewards_CurrentPlatformId", value); }
        }

        /// <summary>
        /// Whether a float must be chosen before the games strip is shown; true on the first start.
        /// </summary>
        public bool Rewards_NeedChoosePlatform
        {
            get { return GetBool("Rewards_NeedChoosePlatform", true); }
            set { SetBool("Rewards_NeedChoosePlatform", value); }
        }

        /// <summary>
        /// The placed stickers as JSON array text, one entry per float; "[]" until the first one.
        /// </summary>
        public string Rewards_Decorations
        {
            get { return PlayerPrefs.GetString("Rewards_Decorations", "[]"); }
            set { PlayerPrefs.SetString("Rewards_Decorations", value); }
        }

        #endregion

        #region Helpers

        private static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        private static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        #endregion
    }
}
