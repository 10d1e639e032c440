/// <summary>
/// Holds the leaderboard ID strings for the endless score, level and match stars rankings.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_rank_endlessscore = "YOUR_LEADERBOARD_ID_ENDLESSSCORE";
    public const string leaderboard_rank_level = "YOUR_LEADERBOARD_ID_LEVEL";
    public const string leaderboard_rank_matchstars = "YOUR_LEADERBOARD_ID_MATCHSTARS";
}
