using UnityEngine;
using Steamworks;

/// <summary>
/// The player's store stats and achievements. instance stays null when the store client is not
/// running; a copy that comes with a later scene leaves a living instance in place. Kills and
/// distance are counted during a level and stored when it ends.
/// </summary>
public class SteamStatsAndAchievements : MonoBehaviour
{
    public static SteamStatsAndAchievements instance;

    /// <summary>
    /// One score achievement per level, by leaderboard id (SteamLeaderboards.LB_GRAVE..LB_ALIEN).
    /// </summary>
    static readonly string[] scoreAchievements = { "ACH_SCORE_GRAVEYARD", "ACH_SCORE_FORESTCAMP", "ACH_SCORE_ENDLESSCITY", "ACH_SCORE_CARNIVAL", "ACH_SCORE_ALIENSHIP" };
    const int achievementScore = 10000;

    int totalKills;
    float totalDistance;

    void Awake()
    {
        if (SteamManager.Initialized && !instance)
        {
            instance = this;
            SteamUserStats.RequestCurrentStats();
            SteamUserStats.GetStat("NumKills", out totalKills);
            SteamUserStats.GetStat("DistanceTraveled", out totalDistance);
        }
    }

    public string GetSteamUserName()
    {
        return SteamFriends.GetPersonaName();
    }

    public void AddEnemyDeath(int count)
    {
        totalKills += count;
    }

    public void AddDistanceTraveled(float distance)
    {
        totalDistance += distance;
    }

    public void CheckAndTriggerScoreAchievements(int lbid, int score)
    {
        if (score >= achievementScore)
        {
            SteamUserStats.SetAchievement(scoreAchievements[lbid]);
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// The level's end stores the counted stats.
    /// </summary>
    public void OnGameStateChange(EClientGameState eNewState)
    {
        if (eNewState == EClientGameState.k_EClientGameLevelEnd)
        {
            SteamUserStats.SetStat("NumKills", totalKills);
            SteamUserStats.SetStat("DistanceTraveled", totalDistance);
            SteamUserStats.StoreStats();
        }
    }
}
