/*
 * Leaderboard collection choices: Public as 1 and Social as 2.
 */
using GooglePlayGames.Native;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }
}
