/*
 * Internal token source: email and access token are returned directly, the ID token is delivered
 * later through a callback, and rationale text can be set.
 */
using System;
using GooglePlayGames;

namespace GooglePlayGames
{
    internal interface TokenClient
    {
        string GetEmail();

        string GetAccessToken();

        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
