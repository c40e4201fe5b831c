/*
 * Leaderboard time spans numbered from 1: daily, weekly and all time.
 */
using GooglePlayGames.Native;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }
}
