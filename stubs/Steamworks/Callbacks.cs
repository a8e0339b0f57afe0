// Stand-in for Steamworks.NET's call-result and entry structs, written from the game's calls.
namespace Steamworks
{
    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
        public UGCHandle_t m_hUGC;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    /// <summary>
    /// This struct and the other empty structs below carry no fields here, whereas Steamworks.NET's
    /// versions carry result data such as a success flag or a result code.
    /// </summary>
    public struct LeaderboardScoreUploaded_t { }

    public struct LeaderboardUGCSet_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
    }

    public struct NumberOfCurrentPlayers_t { }

    public struct GlobalAchievementPercentagesReady_t { }

    public struct GlobalStatsReceived_t { }

    public struct UserStatsReceived_t { }

    public struct UserStatsStored_t { }

    public struct UserAchievementStored_t { }

    public struct UserStatsUnloaded_t { }

    public struct UserAchievementIconFetched_t { }
}
