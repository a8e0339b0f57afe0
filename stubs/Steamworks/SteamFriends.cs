// Stand-in for Steamworks.NET's SteamFriends, written from the game's calls.
namespace Steamworks
{
    public static class SteamFriends
    {
        /// <summary>The local account's name: env STEAM_USER_NAME, else "Player".</summary>
        public static string GetPersonaName() { return SteamStore.LocalName; }

        /// <summary>The local name for the local id, "" for the nil id, "[unknown]" for anyone else.</summary>
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            if (steamIDFriend.m_SteamID == SteamStore.LocalId) return SteamStore.LocalName;
            return steamIDFriend.m_SteamID == 0 ? string.Empty : "[unknown]";
        }
    }
}
