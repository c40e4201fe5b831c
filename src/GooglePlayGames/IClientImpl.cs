/*
 * Internal factory contract that creates a platform configuration and a token client, the latter
 * taking a reset flag.
 */
using GooglePlayGames;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);
    }
}
