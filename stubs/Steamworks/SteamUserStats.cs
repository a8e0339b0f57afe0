// Stand-in for Steamworks.NET's SteamUserStats (leaderboards, stats, achievements), written from the game's calls.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>Every answer comes from the local store (SteamStore); asynchronous ones through SteamAPI's queue.</summary>
    public static class SteamUserStats
    {
        private sealed class Downloaded
        {
            public LeaderboardEntry_t entry;
            public int[] details;
        }

        private static ulong s_nextEntries = 1;
        private static readonly Dictionary<ulong, List<Downloaded>> s_downloads = new Dictionary<ulong, List<Downloaded>>();
        private static bool s_percentagesRequested;

        // ---- Leaderboards ----

        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            SteamStore.Board board = SteamStore.FindBoard(pchLeaderboardName);
            if (board == null)
            {
                board = new SteamStore.Board { name = pchLeaderboardName, sort = eLeaderboardSortMethod, display = eLeaderboardDisplayType };
                SteamStore.Current.boards.Add(board);
                SteamStore.Save();
            }
            return SteamAPI.Complete(new LeaderboardFindResult_t { m_hSteamLeaderboard = SteamStore.HandleOf(board), m_bLeaderboardFound = 1 });
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            SteamStore.Board board = SteamStore.FindBoard(pchLeaderboardName);
            var result = new LeaderboardFindResult_t();
            if (board != null)
            {
                result.m_hSteamLeaderboard = SteamStore.HandleOf(board);
                result.m_bLeaderboardFound = 1;
            }
            return SteamAPI.Complete(result);
        }

        public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamStore.Board board = SteamStore.BoardOf(hSteamLeaderboard);
            return board == null ? string.Empty : board.name;
        }

        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamStore.Board board = SteamStore.BoardOf(hSteamLeaderboard);
            return board == null ? 0 : board.entries.Count;
        }

        public static ELeaderboardSortMethod GetLeaderboardSortMethod(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamStore.Board board = SteamStore.BoardOf(hSteamLeaderboard);
            return board == null ? ELeaderboardSortMethod.k_ELeaderboardSortMethodNone : board.sort;
        }

        public static ELeaderboardDisplayType GetLeaderboardDisplayType(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamStore.Board board = SteamStore.BoardOf(hSteamLeaderboard);
            return board == null ? ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNone : board.display;
        }

        /// <summary>
        /// Records the local user's score. KeepBest keeps the stored score unless the new one is better
        /// by the board's sort method; ForceUpdate always replaces it. An unknown board gives the
        /// invalid call.
        /// </summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            SteamStore.Board board = SteamStore.BoardOf(hSteamLeaderboard);
            if (board == null) return SteamAPICall_t.Invalid;

            SteamStore.Entry entry = board.entries.Find(e => e.user == SteamStore.LocalId);
            bool change = entry == null
                || eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
                || (board.sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? nScore < entry.score : nScore > entry.score);
            if (change)
            {
                if (entry == null)
                {
                    entry = new SteamStore.Entry { user = SteamStore.LocalId };
                    board.entries.Add(entry);
                }
                if (entry.score != nScore || entry.seq == 0) entry.seq = SteamStore.Current.nextSeq++;
                entry.score = nScore;
                int count = pScoreDetails == null ? 0 : Math.Max(0, Math.Min(cScoreDetailsCount, pScoreDetails.Length));
                entry.details = new int[count];
                if (count > 0) Array.Copy(pScoreDetails, entry.details, count);
                SteamStore.Save();
            }
            return SteamAPI.Complete(new LeaderboardScoreUploaded_t());
        }

        /// <summary>
        /// Global: the entries ranked nRangeStart..nRangeEnd (1-based, inclusive). Friends: the local
        /// user's own entry, if any (the account has no friends). An unknown board gives the invalid call.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            SteamStore.Board board = SteamStore.BoardOf(hSteamLeaderboard);
            if (board == null) return SteamAPICall_t.Invalid;

            List<SteamStore.Entry> ranked = SteamStore.Ranked(board);
            var rows = new List<Downloaded>();
            for (int i = 0; i < ranked.Count; i++)
            {
                int rank = i + 1;
                bool wanted = eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends
                    ? ranked[i].user == SteamStore.LocalId
                    : rank >= nRangeStart && rank <= nRangeEnd;
                if (wanted) rows.Add(Row(ranked[i], rank));
            }
            return Downloads(hSteamLeaderboard, rows);
        }

        /// <summary>The entries of the given users that have one, in rank order.</summary>
        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
        {
            SteamStore.Board board = SteamStore.BoardOf(hSteamLeaderboard);
            if (board == null) return SteamAPICall_t.Invalid;

            var users = new HashSet<ulong>();
            // There is no cap on cUsers here, whereas Steam accepts at most 100 users per request.
            for (int i = 0; prgUsers != null && i < cUsers && i < prgUsers.Length; i++) users.Add(prgUsers[i].m_SteamID);
            List<SteamStore.Entry> ranked = SteamStore.Ranked(board);
            var rows = new List<Downloaded>();
            for (int i = 0; i < ranked.Count; i++)
                if (users.Contains(ranked[i].user)) rows.Add(Row(ranked[i], i + 1));
            return Downloads(hSteamLeaderboard, rows);
        }

        /// <summary>Reads entry `index` of a download; copies up to cDetailsMax details into pDetails.</summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            List<Downloaded> rows;
            if (!s_downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out rows) || index < 0 || index >= rows.Count)
            {
                pLeaderboardEntry = default(LeaderboardEntry_t);
                return false;
            }
            pLeaderboardEntry = rows[index].entry;
            if (pDetails != null)
            {
                int count = Math.Min(rows[index].details.Length, Math.Min(cDetailsMax, pDetails.Length));
                if (count > 0) Array.Copy(rows[index].details, pDetails, count);
            }
            return true;
        }

        public static SteamAPICall_t AttachLeaderboardUGC(SteamLeaderboard_t hSteamLeaderboard, UGCHandle_t hUGC)
        {
            SteamStore.Board board = SteamStore.BoardOf(hSteamLeaderboard);
            if (board == null) return SteamAPICall_t.Invalid;
            SteamStore.Entry entry = board.entries.Find(e => e.user == SteamStore.LocalId);
            if (entry != null)
            {
                entry.ugc = hUGC.m_UGCHandle;
                SteamStore.Save();
            }
            return SteamAPI.Complete(new LeaderboardUGCSet_t { m_hSteamLeaderboard = hSteamLeaderboard });
        }

        private static Downloaded Row(SteamStore.Entry e, int rank)
        {
            return new Downloaded
            {
                entry = new LeaderboardEntry_t
                {
                    m_steamIDUser = new CSteamID(e.user),
                    m_nGlobalRank = rank,
                    m_nScore = e.score,
                    m_cDetails = e.details.Length,
                    m_hUGC = new UGCHandle_t(e.ugc),
                },
                details = (int[])e.details.Clone(),
            };
        }

        private static SteamAPICall_t Downloads(SteamLeaderboard_t board, List<Downloaded> rows)
        {
            ulong handle = s_nextEntries++;
            s_downloads[handle] = rows;
            return SteamAPI.Complete(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = board,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(handle),
                m_cEntryCount = rows.Count,
            });
        }

        // ---- Players, global achievement percentages, global stats ----

        public static SteamAPICall_t GetNumberOfCurrentPlayers()
        {
            // The result carries no player count here, whereas Steam reports how many players are
            // currently in the game.
            return SteamAPI.Complete(new NumberOfCurrentPlayers_t());
        }

        /// <summary>After this, the percentages read from the local achievements: 100 if achieved, else 0.</summary>
        public static SteamAPICall_t RequestGlobalAchievementPercentages()
        {
            s_percentagesRequested = true;
            return SteamAPI.Complete(new GlobalAchievementPercentagesReady_t());
        }

        public static bool GetAchievementAchievedPercent(string pchName, out float pflPercent)
        {
            bool achieved;
            if (!s_percentagesRequested || pchName == null || !SteamStore.Current.achievements.TryGetValue(pchName, out achieved))
            {
                pflPercent = 0f;
                return false;
            }
            pflPercent = achieved ? 100f : 0f;
            return true;
        }

        /// <summary>Iterator 0 of the known achievements, most achieved first (then by name); -1 if none.</summary>
        public static int GetMostAchievedAchievementInfo(out string pchName, uint unNameBufLen, out float pflPercent, out bool pbAchieved)
        {
            return AchievementInfo(0, out pchName, unNameBufLen, out pflPercent, out pbAchieved);
        }

        public static int GetNextMostAchievedAchievementInfo(int iIteratorPrevious, out string pchName, uint unNameBufLen, out float pflPercent, out bool pbAchieved)
        {
            return AchievementInfo(iIteratorPrevious + 1, out pchName, unNameBufLen, out pflPercent, out pbAchieved);
        }

        private static int AchievementInfo(int index, out string pchName, uint unNameBufLen, out float pflPercent, out bool pbAchieved)
        {
            pchName = string.Empty;
            pflPercent = 0f;
            pbAchieved = false;
            if (!s_percentagesRequested) return -1;
            var names = new List<string>(SteamStore.Current.achievements.Keys);
            Dictionary<string, bool> all = SteamStore.Current.achievements;
            names.Sort((a, b) => all[a] != all[b] ? (all[a] ? -1 : 1) : string.CompareOrdinal(a, b));
            if (index < 0 || index >= names.Count) return -1;
            string name = names[index];
            pchName = unNameBufLen > 0 && name.Length > unNameBufLen - 1 ? name.Substring(0, (int)unNameBufLen - 1) : name;
            pbAchieved = all[name];
            pflPercent = pbAchieved ? 100f : 0f;
            return index;
        }

        /// <summary>The global totals are the local account's own stats.</summary>
        public static SteamAPICall_t RequestGlobalStats(int nHistoryDays)
        {
            // nHistoryDays is ignored here, whereas Steam fetches up to that many days of history.
            return SteamAPI.Complete(new GlobalStatsReceived_t());
        }

        // ---- The local user's stats and achievements ----

        /// <summary>The local stats are always at hand (SteamAPI.Init read them from the store).</summary>
        public static bool RequestCurrentStats() { return true; }

        /// <summary>A stat never set reads 0.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            // This always returns true, also for a name that was never defined, whereas Steamworks
            // returns false for a stat unknown to the app or of the other type.
            SteamStore.Current.intStats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool GetStat(string pchName, out float pData)
        {
            SteamStore.Current.floatStats.TryGetValue(pchName, out pData);
            return true;
        }

        /// <summary>
        /// Any name is accepted and created here, whereas Steamworks rejects a stat the app does
        /// not define.
        /// </summary>
        public static bool SetStat(string pchName, int nData) { SteamStore.Current.intStats[pchName] = nData; return true; }

        public static bool SetStat(string pchName, float fData) { SteamStore.Current.floatStats[pchName] = fData; return true; }

        /// <summary>An achievement never set reads not achieved.</summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            SteamStore.Current.achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        /// <summary>
        /// An unknown name is created as achieved, whereas Steamworks returns false for an
        /// achievement the app does not define.
        /// </summary>
        public static bool SetAchievement(string pchName) { SteamStore.Current.achievements[pchName] = true; return true; }

        /// <summary>Writes the stats and achievements set so far to the store's file.</summary>
        public static bool StoreStats() { SteamStore.Save(); return true; }
    }
}
