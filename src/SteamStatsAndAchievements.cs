using UnityEngine;
using Steamworks;

/// <summary>
/// The player's store stats and achievements. instance stays null when the store client is not
/// running; a copy that comes with a later scene leaves a living instance in place.
/// </summary>
public class SteamStatsAndAchievements : MonoBehaviour
{
    public static SteamStatsAndAchievements instance;

    void Awake()
    {
        if (SteamManager.Initialized && !instance)
        {
            instance = this;
        }
    }

    public string GetSteamUserName()
    {
        return SteamFriends.GetFriendPersonaName(SteamUser.GetSteamID());
    }

    public void AddEnemyDeath(int count)
    {
    }

    public void AddDistanceTraveled(float distance)
    {
    }

    public void CheckAndTriggerScoreAchievements(int lbid, int score)
    {
    }

    public void OnGameStateChange(EClientGameState eNewState)
    {
    }
}
