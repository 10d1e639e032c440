namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Where data is read from.
  /// </summary>
  public enum DataSource
  {
    ReadCacheOrNetwork = 0,
    ReadNetworkOnly = 1
  }

  /// <summary>
  /// Placement of popups on the screen.
  /// </summary>
  public enum Gravity
  {
    /// <summary>
    /// The values equal Android's Gravity constants, so they can be passed through without
    /// conversion.
    /// </summary>
    TOP = 48,
    BOTTOM = 80,
    LEFT = 3,
    RIGHT = 5,
    CENTER_HORIZONTAL = 1
  }

  /// <summary>
  /// Which collection of a leaderboard is used.
  /// </summary>
  public enum LeaderboardCollection
  {
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a valid collection.
    /// </summary>
    Public = 1,
    Social = 2
  }

  /// <summary>
  /// Where a leaderboard listing starts.
  /// </summary>
  public enum LeaderboardStart
  {
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no named member.
    /// </summary>
    TopScores = 1,
    PlayerCentered = 2
  }

  /// <summary>
  /// Time span of a leaderboard.
  /// </summary>
  public enum LeaderboardTimeSpan
  {
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a time span.
    /// </summary>
    Daily = 1,
    Weekly = 2,
    AllTime = 3
  }
}
