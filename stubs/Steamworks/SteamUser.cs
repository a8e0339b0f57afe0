// Stand-in for Steamworks.NET's SteamUser, written from the game's calls.
namespace Steamworks
{
    public static class SteamUser
    {
        /// <summary>The one local account's fixed id.</summary>
        public static CSteamID GetSteamID() { return new CSteamID(SteamStore.LocalId); }
    }
}
