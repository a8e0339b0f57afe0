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
            // Boards nobody sees, which the menu replaces with its own; a level's downloads land here.
            var boards = steam.GetComponent<SteamLeaderboards>();
            GameObject hidden = Screen("Boards", steam.transform);
            boards.scorePanels = new GameObject[5];
            boards.friendScorePanels = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                boards.scorePanels[i] = Ui.Text("Board" + i, hidden.transform, "").gameObject;
                boards.friendScorePanels[i] = Ui.Text("FriendsBoard" + i, hidden.transform, "").gameObject;
            }
            return boards;
        }

        static GameObject Screen(string name, Transform parent)
        {
            GameObject screen = Ui.Rect(name, parent);
            screen.SetActive(false);
            return screen;
        }
    }
}
