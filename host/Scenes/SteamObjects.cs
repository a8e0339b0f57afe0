// The Steam objects every scene holds: SteamManager (kept across scenes), then the stats, the leaderboards and the debug screens.
using UnityEngine;

namespace Host
{
    static class SteamObjects
    {
        public static SteamLeaderboards Build()
        {
            new GameObject("SteamManager", typeof(SteamManager));
            var steam = new GameObject("Steam", typeof(SteamStatsAndAchievements), typeof(SteamLeaderboards));
            var debug = steam.AddComponent<EnableSteamDebugScreen>();
            debug.debugScreen = Screen("SteamDebugScreen", steam.transform);
            debug.statsAndAchievementsScreen = Screen("StatsAndAchievementsScreen", steam.transform);
            debug.leaderboardScreen = Screen("LeaderboardScreen", steam.transform);
            debug.leaderboardScreen.AddComponent<LeaderboardDebugScreen>();
            return steam.GetComponent<SteamLeaderboards>();
        }

        static GameObject Screen(string name, Transform parent)
        {
            GameObject screen = Ui.Rect(name, parent);
            screen.SetActive(false);
            return screen;
        }
    }
}
