/*
 * Holds the sound resource keys, grouped by activity, that other code passes to the media player.
 * Some constants are used whole, and others are prefixes that callers complete with a suffix. For
 * example, BowlingTasksManager joins BowlingPrefix with a task's success voice-over name, and
 * joins WordsPrefix with a card or answer word. Most keys are short relative names, while the two
 * background entries near the end carry a longer Sounds/ path. Voices and effects for one activity
 * often sit in differently named folders, so each group lists both kinds.
 */
using System.Collections.Generic;

namespace phonics.Scripts
{
    public static class SoundName
    {
        public const string ClickEffect = "shared/click1";
        /// <summary>
        /// Holds the same value as ClickEffect but is a separate constant, so changing one does not
        /// change the other.
        /// </summary>
        public const string StartMenuEnableCheatButtons = "shared/click1";

        /// <summary>
        /// Bubble voices sit under "Bubbles/"; BubblesPrefix is that folder, ready for a file name
        /// to be added.
        /// </summary>
        public const string BubbleIntro1 = "Bubbles/bubbles_intro_1";
        public const string BubbleBubbles = "Bubbles/bubbles_bubbles";
        public const string BubblesYouPopped = "Bubbles/bubbles_youPopped";
        public const string BubblesGreat = "Bubbles/bubbles_great";
        public const string BubblesPrefix = "Bubbles/";

        /// <summary>
        /// Bubble effects use a separate lowercase "bubbles/" folder, apart from the capitalized
        /// voice folder above.
        /// </summary>
        public const string BubblesPopEffect = "bubbles/pop";
        public const string BubbleDrainSoundFileEffect = "bubbles/identify_sounds_bottle_drain";
        public const string BubbleStarAppearsEffect = "bubbles/identify_sounds_star_bubble";

        /// <summary>
        /// static readonly fixes only the list reference; any caller can still change its contents,
        /// and every other reader sees the change.
        /// </summary>
        public static readonly List<string> DucksVoiceHintsSequence = new List<string>{"IdentifyVowel/Ducks_2", "IdentifyVowel/Ducks_3"};
        /// <summary>
        /// The intro is played as two clips in order, not one key.
        /// </summary>
        public static readonly List<string> DucksIntroSoundLine = new List<string>{"IdentifyVowel/Ducks_1a", "IdentifyVowel/Ducks_1b"}  ;
        public const string DucksIncorrectVoice1 = "IdentifyVowel/Ducks_4";
        public const string DucksIncorrectVoice2 = "IdentifyVowel/Ducks_5";

        /// <summary>
        /// Duck effects live under identify_vowels rather than the IdentifyVowel voice folder.
        /// </summary>
        public const string DuckWaterGunFireEffect = "identify_vowels/identify_vowels_water_gun_fire_CORRECTED";
        public const string DuckWaterGunInstallEffect = "identify_vowels/identify_vowels_water_gun_install";
        public const string DuckHitEffect = "identify_vowels/identify_vowels_duck_hit_CORRECTED2";
        public const string DuckSlidingEffect = "identify_vowels/identify_vowels_ducks_sliding";
        public const string DuckScoreEffect = "identify_vowels/identify_vowels_score2";
        public const string DuckWaterGunMoveEffect = "identify_vowels/identify_vowels_water_gun_move";

		/// <summary>
		/// The two incorrect voices form an ordered sequence, like the duck hints.
		/// </summary>
		public static readonly List<string> FerrisWheelIncorrectVoicesSequence = new List<string>{"FerrisWheel/FerrisWheel_Incorrect1", "FerrisWheel/FerrisWheel_Incorrect2"};
		public const string FerrisWheelInto = "FerrisWheel/FerrisWheel_Intro";
		public const string FerrisWheelRepeatIntro = "FerrisWheel/FerrisWheel_Repeat_Instruction";
		/// <summary>
		/// Ferris wheel effects are stored under last_letter_sounds.
		/// </summary>
		public const string FerrisWheelBalloonClickEffect = "last_letter_sounds/last_letter_sounds_baloon_click";
		public const string FerrisWheelWrongBalloonEffect = "last_letter_sounds/last_letter_sounds_wrong_baloon2";
		public const string FerrisWheelCarouselEffect = "last_letter_sounds/last_letter_sounds_carousel";
		public const string FerrisWheelCarouselMusicEffect = "last_letter_sounds/last_letter_sounds_carousel_MUSIC";
		public const string FerrisWheelCarouselRotationEffect = "last_letter_sounds/last_letter_sounds_carousel_LOOPED";

        public const string LearnSoundsTurnBlock = "LearnSounds/turnabcblock";
        public const string LearnSoundsBalloonAppearEffect = "learn_letter_sounds/learn_letter_sounds_baloon_appear2";

        /// <summary>
        /// Build-letter voices are under BuildLetterBlocks, while their effects are under
        /// first_letter_sound.
        /// </summary>
        public const string BuildLetterNextSideHint = "BuildLetterBlocks/next_side_hint";
        public const string BuildLetterEmptySideHint = "BuildLetterBlocks/empty_side_hint";
        public const string BuildLetterItemPlaceToCubeEffect = "first_letter_sound/first_letter_sound_item_place_to_cube_CORRECTED";
        public const string BuildLetterItemGrabEffect = "first_letter_sound/first_letter_sound_item_grab";
        public const string BuildLetterIntro = "BuildLetterBlocks/beginning_sound_intro";
        public const string BuildLetterDragTheSticker = "BuildLetterBlocks/drag_the_sticker";
        public const string BuildLetterAnswersSlideEffect = "first_letter_sound/first_letter_sound_new_items_slide";
        public const string BuildLetterIncorrectEffect = "first_letter_sound/first_letter_sound_item_fall_CORRECTED2";
		public const string BuildLetterBulbAppearEffect = "first_letter_sound/first_letter_sound_lightbulb3";

        public const string MakeWordsIntro = "MakeWords/puzzle_intro";
        /// <summary>
        /// A letter is appended, for example "a" gives "MakeWords/letters/a".
        /// </summary>
        public const string LetterSoundPrefix = "MakeWords/letters/";
        public const string MakeWordsCurtainsCloseEffect = "make_words/make_words_curtain_lower_CORRECTED2";
        public const string MakeWordsApplauseEffect = "make_words/make_words_applause";

        /// <summary>
        /// Whack-a-mole effects are under find_the_middle_letters.
        /// </summary>
        public const string WackMoleMoleUpEffect = "find_the_middle_letters/mole_up";
        public const string WackMoleMoleSmackEffect = "find_the_middle_letters/mole_smack";
        /// <summary>
        /// Ends in "letter_", so a letter name is appended directly after the underscore.
        /// </summary>
        public const string WackMoleLettersPrefix = "WackMole/letter_";
        /// <summary>
        /// The voice files are numbered wam_N; the constant name, not the number, tells each clip's
        /// role, and the numbers are not in order of use.
        /// </summary>
        public const string WackMoleTimeIntroFirst = "WackMole/wam_1";
        public const string WackMoleTimeIntroRepeat = "WackMole/wam_2";
        public const string WackMoleInstruction1 = "WackMole/wam_3";
        public const string WackMoleInstruction2 = "WackMole/wam_5";
        public const string WackMoleInstruction3 = "WackMole/wam_6";
        public const string WackMoleTimeHintVoice = "WackMole/wam_10";
        public const string WackMoleTimeYouGot = "WackMole/wam_8";

        public const string WackMoleWordNextWord = "WackMole/wam_13";
        public const string WackMoleWordLastWord = "WackMole/wam_14";
        public const string WackMoleWordComplement = "WackMole/wam_15";
        public const string WackMoleWordInstruction = "WackMole/wam_11";
        public const string WackMoleWordIncorrectVoice = "WackMole/wam_12";

        /// <summary>
        /// Bowling effects are under rhyming_words, while its voices are under Bowling/.
        /// </summary>
        public const string BowlingMoveShutterEffect = "rhyming_words/rhyming_words_score_window_opening_CORRECTED4";
        /// <summary>
        /// BowlingTasksManager.GetIntroSounds returns this as a new array from ToArray, so changes
        /// to that array do not reach this list.
        /// </summary>
        public static readonly List<string> BowlingIntroVoicesSoundLine = new List<string> { "Bowling/bowling_intro1", "Bowling/bowling_intro2" };
        public const string BowlingScoreEffect = "rhyming_words/rhyming_words_score";
        /// <summary>
        /// BowlingTasksManager adds a task's VoiceOverSuccess name to this prefix.
        /// </summary>
        public const string BowlingPrefix = "Bowling/";
        public const string BowlingBallCatchEffect = "rhyming_words/rhyming_words_ball_catch";
        public const string BowlingBallRollingEffect = "rhyming_words/rhyming_words_ball_rolling";
        public const string BowlingCardAwayEffect = "rhyming_words/rhyming_words_paper_card_CORRECTED2";

        public const string RewardsDecorationMusic = "Rewards/decorating_music";
        public const string RewardsAlreadyGotVoice = "Rewards/Rewards_Sticker_already_got";
        public const string RewardsIntro = "Rewards/Rewards_Intro";
        public const string RewardsInstructionFirst = "Rewards/Rewards_Instruction_FIRST";
        public const string RewardsInstructionLast = "Rewards/Rewards_Instruction_Last";
        /// <summary>
        /// A suffix must be appended to choose one of the random instructions.
        /// </summary>
        public const string RewardsInstructionRandomPrefix = "Rewards/Rewards_Instruction_Random";
        public const string RewardsDragItemEffect = "Rewards/drag_item";
        public const string RewardsDropItemEffect = "Rewards/drop_item";
        public const string RewardsParadeButtonEffect = "Rewards/parade_button";
        public const string RewardsReminderVoice = "Rewards/Rewards_Reminder";
        public const string RewardsSelectFloatFirstTimeVoice = "Rewards/Rewards_Float_Select";
        public const string RewardsSelectFloatRepeatVoice = "Rewards/Rewards_Float_Select_repeat";
        public const string ParadeTimeToParade = "Rewards/Rewards_parade";
        public const string ParadeMusic = "Rewards/parade_music";

        public const string HintSharedTurnCube = "shared/Cube1+Cube2/turn_the_letter_cube";
        public const string SharedGot0 = "shared/got0";
        public const string SharedGotMaximum = "shared/complement_gotMaximum";
        /// <summary>
        /// Both parts read "incorrect", so the full key is "incorrect/incorrect" plus an appended
        /// suffix.
        /// </summary>
        public const string SharedIncorrectPrefix = "incorrect/incorrect";
        /// <summary>
        /// BowlingTasksManager joins this with Card.Value and Answer.Value, so those values must
        /// match file names in the words folder.
        /// </summary>
        public const string WordsPrefix = "words/";

        /// <summary>
        /// A number is appended right after "number_".
        /// </summary>
        public const string NumbersPrefix = "numbers/number_";

        public const string CurtainsOpenEffect = "curtain/curtain_raise_CORRECTED2";

        /// <summary>
        /// Unlike the relative keys above, these two hold a longer path beginning with "Sounds/".
        /// </summary>
        public const string BackroundMusicFullFileName = "Sounds/Sound effects/main_menu_+_all/main_menu_music";
        public const string ParkAmbienceFileName = "Sounds/Sound effects/main_menu_+_all/park_ambience";

		/// <summary>
		/// The Modulario keys all share one "Modulario/" folder across activities.
		/// </summary>
		public const string Modulario_WAM_Timer_Numbers_intro_1 = "Modulario/WAM_numbers_intro1";
		public const string Modulario_WAM_Timer_Numbers_intro_2 = "Modulario/WAM_numbers_intro2";
		public const string Modulario_Balls_numbers_intro = "Modulario/Bubbles_numbers_popQuick";
		public const string Modulario_Balls_numbers_task = "Modulario/Bubbles_numbers_task";
		public const string Modulario_Bowling_intro = "Modulario/Bowling_intro";
		public const string Modulario_Ducks_incorrect = "Modulario/Ducks_incorrect";
		public const string Modulario_Ducks_intro_1 = "Modulario/Ducks_intro_1";
		public const string Modulario_Ducks_intro_2 = "Modulario/Ducks_intro_2";
		public const string Modulario_FerrisWheel_intro = "Modulario/FerrisWheel_intro";
		public const string Modulario_WAM_Timer_Instruction = "Modulario/WAM_Timer_Instruction";

		public const string Modulario_WAM_Count_Intro_A = "Modulario/WAM_Count_IntroA";
		public const string Modulario_WAM_Count_Intro_B = "Modulario/WAM_Count_IntroB";
		/// <summary>
		/// A number is appended after the final underscore, under the Numbers subfolder.
		/// </summary>
		public const string Modulario_WAM_Count_NumberPrefix = "Modulario/Numbers/WAM_Count_Number_";
		/// <summary>
		/// Ends in a slash, so a letter name is appended as a file inside the folder.
		/// </summary>
		public const string Modulario_LetterNameFoler = "Modulario/LettersNames/";

		public const string Modulario_BowlingCount_intro = "Modulario/Bowling_Count_intro";
		public const string Modulario_BowlingSolve_intro = "Modulario/Bowling_Solve_intro";

		/// <summary>
		/// Used as a prefix, with a suffix added after "correct".
		/// </summary>
		public const string Modulario_CorrectSoundPrefix = "Modulario/Corrects/correct";
		/// <summary>
		/// The bounds 1 and 24 are plain constants; they limit nothing by themselves, and whether
		/// 24 is inclusive depends on where they are read.
		/// </summary>
		public const int Modulario_MinCorrectIndex = 1;
		public const int Modulario_MaxCorrectIndex = 24;
    }
}
