/// <summary>
/// Holds the Play Games achievement and leaderboard id strings as compile-time constants, so code
/// passes names such as GPGSIds.achievement_3 instead of raw ids; being const, each value is copied
/// into the calling code when it is compiled.
/// </summary>
public static class GPGSIds
{
    public const string achievement_3 = "YOUR_ACHIEVEMENT_3_ID";
    public const string achievement_4 = "YOUR_ACHIEVEMENT_4_ID";
    public const string achievement_5 = "YOUR_ACHIEVEMENT_5_ID";
    public const string achievement_6 = "YOUR_ACHIEVEMENT_6_ID";
    public const string achievement_7 = "YOUR_ACHIEVEMENT_7_ID";
    public const string achievement_8 = "YOUR_ACHIEVEMENT_8_ID";
    public const string achievement_9 = "YOUR_ACHIEVEMENT_9_ID";
    public const string leaderboard = "YOUR_LEADERBOARD_ID";
    public const string achievement_10 = "YOUR_ACHIEVEMENT_10_ID";
    public const string leaderboard_2 = "YOUR_LEADERBOARD_2_ID";
    public const string achievement = "YOUR_ACHIEVEMENT_ID";
    public const string achievement_2 = "YOUR_ACHIEVEMENT_2_ID";
}
