/*
 * Handler signature taking a turn-based match and a flag for whether to auto-launch it.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
