/// <summary>
/// Declares an enum of three platform-unlock stages, each adding one colour to the one before, then
/// a static class of twenty string constants, four for leaderboards and sixteen for achievements,
/// where each value is its own field name in upper case with an _ID suffix.
/// </summary>
public enum PlatformsUnloqued{Blue,BlueAndRed,BlueRedAndYellow};

/// <summary>
/// These are const fields, so their values are copied into any code that uses them when that code
/// is compiled, and changing a value means rebuilding everything that uses it.
/// </summary>
public static class ConstantsAndroid {

	public const string leaderboard_move_n_swing = "LEADERBOARD_MOVE_N_SWING_ID";
	public const string leaderboard_goovity = "LEADERBOARD_GOOVITY_ID";
	public const string achievement_all_discs_collected = "ACHIEVEMENT_ALL_DISCS_COLLECTED_ID";
	public const string achievement_chapter_3_completed = "ACHIEVEMENT_CHAPTER_3_COMPLETED_ID";
	public const string achievement_chapter_2_unlocked = "ACHIEVEMENT_CHAPTER_2_UNLOCKED_ID";
	public const string achievement_chapter_4_completed = "ACHIEVEMENT_CHAPTER_4_COMPLETED_ID";
	public const string achievement_unlock_all_skins_for_character = "ACHIEVEMENT_UNLOCK_ALL_SKINS_FOR_CHARACTER_ID";
	public const string achievement_get_50_discs = "ACHIEVEMENT_GET_50_DISCS_ID";
	public const string achievement_chapter_3_unlocked = "ACHIEVEMENT_CHAPTER_3_UNLOCKED_ID";
	public const string achievement_unlock_skin = "ACHIEVEMENT_UNLOCK_SKIN_ID";
	public const string achievement_chapter_2_completed = "ACHIEVEMENT_CHAPTER_2_COMPLETED_ID";
	public const string achievement_chapter_4_unlocked = "ACHIEVEMENT_CHAPTER_4_UNLOCKED_ID";
	public const string achievement_unlock_character = "ACHIEVEMENT_UNLOCK_CHARACTER_ID";
	public const string leaderboard_portalification = "LEADERBOARD_PORTALIFICATION_ID";
	public const string achievement_unlock_all_characters = "ACHIEVEMENT_UNLOCK_ALL_CHARACTERS_ID";
	public const string achievement_get_25_discs = "ACHIEVEMENT_GET_25_DISCS_ID";
	public const string achievement_chapter_1_completed = "ACHIEVEMENT_CHAPTER_1_COMPLETED_ID";
	public const string leaderboard_slidin_time = "LEADERBOARD_SLIDIN_TIME_ID";
	public const string achievement_get_100_discs = "ACHIEVEMENT_GET_100_DISCS_ID";
	public const string achievement_get_10_discs = "ACHIEVEMENT_GET_10_DISCS_ID";
}
