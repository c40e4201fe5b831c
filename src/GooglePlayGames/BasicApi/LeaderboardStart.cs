/*
 * Where a leaderboard listing starts: top scores (1) or player-centered (2).
 */
using GooglePlayGames.Native;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }
}
