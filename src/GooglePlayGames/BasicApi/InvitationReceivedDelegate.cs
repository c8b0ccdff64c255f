namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    /// <summary>
    /// The delegate set by the application to be called when an invitation is received.
    /// This callback will be run on the main (i.e. UI) thread.
    /// </summary>
    public delegate void InvitationReceivedDelegate(
            Invitation invitation, bool shouldAutoAccept);
}
