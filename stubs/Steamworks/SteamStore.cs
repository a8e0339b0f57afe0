// Stand-in for the Steam servers' records of the local account (leaderboards, stats, achievements, kept in steam.json in the data folder), written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Steamworks
{
    /// <summary>
    /// What Steam would keep on its servers for this game, as one JSON file in the data folder so it
    /// outlives a run. The file is read again whenever the data folder changes.
    /// </summary>
    internal static class SteamStore
    {
        internal sealed class Entry
        {
            public ulong user;
            public int score;
            public int[] details = new int[0];
            public ulong ugc = UGCHandle_t.Invalid.m_UGCHandle;
            /// <summary>Order in which entries reached their score: the earlier ranks first on a tie.</summary>
            public long seq;
        }

        internal sealed class Board
        {
            public string name;
            public ELeaderboardSortMethod sort;
            public ELeaderboardDisplayType display;
            public List<Entry> entries = new List<Entry>();
        }

        internal sealed class Data
        {
            public List<Board> boards = new List<Board>();
            public long nextSeq = 1;
            public Dictionary<string, int> intStats = new Dictionary<string, int>();
            public Dictionary<string, float> floatStats = new Dictionary<string, float>();
            public Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        }

        /// <summary>The one local account's id (a fixed individual-account id).</summary>
        internal const ulong LocalId = 76561198000000001UL;

        internal static string LocalName
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("STEAM_USER_NAME");
                return string.IsNullOrEmpty(name) ? "Player" : name;
            }
        }

        private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = true,
            Converters = { new JsonStringEnumConverter() },
        };

        private static string s_loadedPath;
        private static Data s_data;

        private static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "steam.json"); }
        }

        internal static Data Current
        {
            get
            {
                if (s_data == null || s_loadedPath != FilePath) Reload();
                return s_data;
            }
        }

        internal static void Reload()
        {
            s_loadedPath = FilePath;
            s_data = null;
            if (File.Exists(s_loadedPath))
            {
                try { s_data = JsonSerializer.Deserialize<Data>(File.ReadAllText(s_loadedPath), s_options); }
                catch (JsonException e) { Console.WriteLine("[Steam] " + s_loadedPath + " unreadable, starting empty: " + e.Message); }
            }
            if (s_data == null) s_data = new Data();
        }

        internal static void Save()
        {
            Data data = Current;
            Directory.CreateDirectory(Path.GetDirectoryName(s_loadedPath));
            File.WriteAllText(s_loadedPath, JsonSerializer.Serialize(data, s_options));
        }

        internal static SteamLeaderboard_t HandleOf(Board board)
        {
            return new SteamLeaderboard_t((ulong)(Current.boards.IndexOf(board) + 1));
        }

        /// <summary>The board behind a handle, or null for 0 or an unknown handle.</summary>
        internal static Board BoardOf(SteamLeaderboard_t handle)
        {
            List<Board> boards = Current.boards;
            ulong i = handle.m_SteamLeaderboard;
            return i >= 1 && i <= (ulong)boards.Count ? boards[(int)i - 1] : null;
        }

        internal static Board FindBoard(string name)
        {
            foreach (Board board in Current.boards)
                if (board.name == name) return board;
            return null;
        }

        /// <summary>The board's entries in rank order: best first by its sort method, ties by who got there first.</summary>
        internal static List<Entry> Ranked(Board board)
        {
            var list = new List<Entry>(board.entries);
            list.Sort((a, b) =>
            {
                int byScore = board.sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending
                    ? a.score.CompareTo(b.score) : b.score.CompareTo(a.score);
                return byScore != 0 ? byScore : a.seq.CompareTo(b.seq);
            });
            return list;
        }
    }
}
