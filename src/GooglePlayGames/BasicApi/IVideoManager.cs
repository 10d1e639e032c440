namespace GooglePlayGames.BasicApi
{
  /// <summary>
  /// Capture modes indicating the video outcome.
  /// </summary>
  public enum VideoCaptureMode
  {
    /// <summary>
    /// Unknown is -1, so default(VideoCaptureMode) is File, not Unknown.
    /// </summary>
    Unknown = -1,
    File = 0,
    Stream = 1
  }

  /// <summary>
  /// Capture overlay states, if available. Not available
  /// on all platforms.
  /// </summary>
  public enum VideoCaptureOverlayState
  {
    /// <summary>
    /// No member is 0, so default(VideoCaptureOverlayState) is not a named state.
    /// </summary>
    Unknown = -1,
    Shown = 1,
    Started = 2,
    Stopped = 3,
    Dismissed = 4
  }

  /// <summary>
  /// Quality levels that the video might be captured in.
  /// </summary>
  public enum VideoQualityLevel
  {
    Unknown = -1,
    SD = 0,
    HD = 1,
    XHD = 2,
    FullHD = 3
  }
}
