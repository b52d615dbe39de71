/*
 * Four milestone states numbered from 1, so the default value 0 matches none.
 */
namespace GooglePlayGames.BasicApi.Quests
{
    public enum MilestoneState
    {
        NotStarted = 1,
        NotCompleted,
        CompletedNotClaimed,
        Claimed
    }
}
