/*
 * Two read modes for fetch calls: cache-or-network as 0, network-only as 1.
 */
using GooglePlayGames.Native;

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }
}
