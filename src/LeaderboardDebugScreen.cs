using UnityEngine;

/// <summary>
/// The leaderboard debug screen that EnableSteamDebugScreen toggles: draws SteamLeaderboards'
/// debug interface while it is shown.
/// </summary>
public class LeaderboardDebugScreen : MonoBehaviour
{
    void OnGUI()
    {
        if (!SteamManager.Initialized || !SteamLeaderboards.instance)
        {
            GUILayout.Label("Steamworks not initialized");
            return;
        }
        SteamLeaderboards.instance.Render();
    }
}
