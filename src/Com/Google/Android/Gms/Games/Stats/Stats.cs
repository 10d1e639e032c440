using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
  /// <summary>
  /// Loading is asynchronous, and the outcome arrives through the returned PendingResult.
  /// </summary>
  public interface Stats
  {
    /// <summary>Loads the stats for the currently signed in user.</summary>
    /// <param name="apiClient">The client to perform the operation with.</param>
    /// <param name="forceReload">
    /// If set, will skip any local caches and perform a network fetch.
    /// </param>
    PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);
  }

  /// <summary>
  /// The player stats are read from the result once the load completes.
  /// </summary>
  public interface Stats_LoadPlayerStatsResult : Result
  {
    /// <summary>Gets the loaded player stats.</summary>
    /// <returns>The player stats.</returns>
    PlayerStats getPlayerStats();
  }
}
