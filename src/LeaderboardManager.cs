using System;
using UnityEngine;

/// <summary>
/// The platform leaderboard through the engine's Social API; the local user is signed in first.
/// </summary>
public static class LeaderboardManager
{
    private const string LeaderboardId = "best_score";

    public static void ReportScore(float score)
    {
        Authenticate(() => Social.ReportScore((long)score, LeaderboardId, success => Debug.Log("Leaderboard ReportScore " + score + " " + success)));
    }

    public static void ShowLeaderboardUI()
    {
        Authenticate(Social.ShowLeaderboardUI);
    }

    private static void Authenticate(Action then)
    {
        if (Social.localUser.authenticated)
        {
            then();
            return;
        }
        Social.localUser.Authenticate(success =>
        {
            if (success) then();
        });
    }
}
