using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Delegate for the event that is raised when there is an invitation
    /// to a match. Pass an instance of this delegate you pass to
    /// the <see cref="IRealTimeMultiplayerClient.CreateWithInvitationScreen(InvitationReceivedDelegate)" />
    /// or <see cref="IRealTimeMultiplayerClient.CreateQuickGame" /> method
    /// to be notified of this event.
    /// </summary>
    /// <param name="invitation">invitation metadata</param>
    /// <param name="shouldAutoAccept">whether the invitation was raised with the intent
    /// of immediately auto-accepting the invitation, in which case you should NOT display
    /// a UI (Note: this is always false on iOS) </param>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
