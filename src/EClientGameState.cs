/// <summary>
/// Game states reported to SteamStatsAndAchievements.OnGameStateChange.
/// </summary>
public enum EClientGameState
{
    k_EClientGameActive,
    k_EClientGameLevelEnd
}
