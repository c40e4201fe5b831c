/*
 * Handler signature taking an invitation and a flag for whether to auto-accept it.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
