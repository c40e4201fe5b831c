/*
 * Internal delegate that reports a double progress value for an id and answers through a bool
 * callback.
 */
using System;
using GooglePlayGames;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
