// Stand-in for Steamworks.NET's handle types (SteamLeaderboard_t, SteamLeaderboardEntries_t, SteamAPICall_t, UGCHandle_t, CSteamID), written from the game's calls.
using System;

namespace Steamworks
{
    /// <summary>
    /// Unlike Steamworks.NET's handle, which also implements IComparable and has explicit
    /// conversions to and from ulong, this one offers only the constructor, the field and equality;
    /// the same holds for the other handle structs below.
    /// </summary>
    public struct SteamLeaderboard_t : IEquatable<SteamLeaderboard_t>
    {
        public ulong m_SteamLeaderboard;

        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }

        public static bool operator ==(SteamLeaderboard_t x, SteamLeaderboard_t y) { return x.m_SteamLeaderboard == y.m_SteamLeaderboard; }
        public static bool operator !=(SteamLeaderboard_t x, SteamLeaderboard_t y) { return !(x == y); }
        public bool Equals(SteamLeaderboard_t other) { return m_SteamLeaderboard == other.m_SteamLeaderboard; }
        public override bool Equals(object other) { return other is SteamLeaderboard_t && Equals((SteamLeaderboard_t)other); }
        public override int GetHashCode() { return m_SteamLeaderboard.GetHashCode(); }
        public override string ToString() { return m_SteamLeaderboard.ToString(); }
    }

    public struct SteamLeaderboardEntries_t : IEquatable<SteamLeaderboardEntries_t>
    {
        public ulong m_SteamLeaderboardEntries;

        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }

        public static bool operator ==(SteamLeaderboardEntries_t x, SteamLeaderboardEntries_t y) { return x.m_SteamLeaderboardEntries == y.m_SteamLeaderboardEntries; }
        public static bool operator !=(SteamLeaderboardEntries_t x, SteamLeaderboardEntries_t y) { return !(x == y); }
        public bool Equals(SteamLeaderboardEntries_t other) { return m_SteamLeaderboardEntries == other.m_SteamLeaderboardEntries; }
        public override bool Equals(object other) { return other is SteamLeaderboardEntries_t && Equals((SteamLeaderboardEntries_t)other); }
        public override int GetHashCode() { return m_SteamLeaderboardEntries.GetHashCode(); }
        public override string ToString() { return m_SteamLeaderboardEntries.ToString(); }
    }

    /// <summary>The handle of an asynchronous call; 0 is the invalid call, whose result never comes.</summary>
    public struct SteamAPICall_t : IEquatable<SteamAPICall_t>
    {
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0);

        public ulong m_SteamAPICall;

        public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }

        public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y) { return x.m_SteamAPICall == y.m_SteamAPICall; }
        public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y) { return !(x == y); }
        public bool Equals(SteamAPICall_t other) { return m_SteamAPICall == other.m_SteamAPICall; }
        public override bool Equals(object other) { return other is SteamAPICall_t && Equals((SteamAPICall_t)other); }
        public override int GetHashCode() { return m_SteamAPICall.GetHashCode(); }
        public override string ToString() { return m_SteamAPICall.ToString(); }
    }

    public struct UGCHandle_t : IEquatable<UGCHandle_t>
    {
        public static readonly UGCHandle_t Invalid = new UGCHandle_t(ulong.MaxValue);

        public ulong m_UGCHandle;

        public UGCHandle_t(ulong value) { m_UGCHandle = value; }

        public static bool operator ==(UGCHandle_t x, UGCHandle_t y) { return x.m_UGCHandle == y.m_UGCHandle; }
        public static bool operator !=(UGCHandle_t x, UGCHandle_t y) { return !(x == y); }
        public bool Equals(UGCHandle_t other) { return m_UGCHandle == other.m_UGCHandle; }
        public override bool Equals(object other) { return other is UGCHandle_t && Equals((UGCHandle_t)other); }
        public override int GetHashCode() { return m_UGCHandle.GetHashCode(); }
        public override string ToString() { return m_UGCHandle.ToString(); }
    }

    /// <summary>
    /// Only the raw ulong is kept here; Steamworks.NET's CSteamID also builds and splits IDs by
    /// account ID, universe and account type, and offers Nil and IsValid.
    /// </summary>
    public struct CSteamID : IEquatable<CSteamID>
    {
        public ulong m_SteamID;

        public CSteamID(ulong value) { m_SteamID = value; }

        public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
        public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
        public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
        public override bool Equals(object other) { return other is CSteamID && Equals((CSteamID)other); }
        public override int GetHashCode() { return m_SteamID.GetHashCode(); }
        public override string ToString() { return m_SteamID.ToString(); }
    }
}
