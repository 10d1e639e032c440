namespace GooglePlayGames.BasicApi
{
  using GooglePlayGames.BasicApi.Multiplayer;

  /// <summary>
  /// Indicates whether an invitation should be autoaccepted. If false, the invitation is a new invitation.
  /// If true, we're being asked to automatically accept the associated invitation,
  /// due to the user previously selecting accept within the default invitation UI.
  /// </summary>
  public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
