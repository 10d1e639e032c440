namespace GooglePlayGames
{
  using System;

  /// <summary>
  /// Reports progress for the given id and calls back with the outcome.
  /// </summary>
  internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
