using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Delegate for the event that is raised when a turn-based match event happens
    /// (e.g. a turn-based match invitation is received). Pass an instance of this delegate
    /// to the <see cref="ITurnBasedMultiplayerClient.RegisterMatchDelegate(MatchDelegate)"/>
    /// method to be notified of these events. Your delegate will be called from Unity's main thread.
    /// </summary>
    /// <param name="match">the match that changed</param>
    /// <param name="shouldAutoLaunch">whether there is an invitation UI shown
    /// by the OS that the user can cancel (in which case we should not dismiss the UI)
    /// or whether there's no UI </param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
