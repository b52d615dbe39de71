namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// The callback status for Quests being Accepted in Google Play Games.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>
        /// A <see cref="IQuest"/> was selected successfully.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The request input was invalid, this may be caused by incorrectly formed request.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// An internal error occured when accepting the <see cref="IQuest"/>.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The player is not authorized to accept this <see cref="IQuest"/>, please make sure the player
        /// is signed in.
        /// </summary>
        NotAuthorized = 3,

        /// <summary>
        /// The request to accept the selected <see cref="IQuest"/> has timed out.
        /// </summary>
        Timeout = 4,

        /// <summary>
        /// The <see cref="IQuest"/> is no longer available.
        /// </summary>
        QuestNoLongerAvailable = 5,

        /// <summary>
        /// The <see cref="IQuest"/> has not started yet.
        /// </summary>
        QuestNotStarted = 6
    }
}
