// Stand-in for Steamworks.NET's SteamAPI (Init, RunCallbacks, Shutdown), written from the game's calls.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    /// <summary>
    /// The local Steam client. Asynchronous calls answer at once from the store, but their results
    /// wait in a queue and reach their CallResult only on the next RunCallbacks.
    /// </summary>
    public static class SteamAPI
    {
        private static ulong s_nextCall = 1;
        private static readonly List<KeyValuePair<SteamAPICall_t, object>> s_done = new List<KeyValuePair<SteamAPICall_t, object>>();
        private static readonly Dictionary<SteamAPICall_t, IPendingResultTarget> s_waiting = new Dictionary<SteamAPICall_t, IPendingResultTarget>();

        /// <summary>True unless the environment sets STEAM_OFFLINE=1. Reads the store afresh.</summary>
        public static bool Init()
        {
            if (Environment.GetEnvironmentVariable("STEAM_OFFLINE") == "1") return false;
            SteamStore.Reload();
            return true;
        }

        /// <summary>Hands every result finished before this call to the CallResult waiting for it.</summary>
        public static void RunCallbacks()
        {
            if (s_done.Count == 0) return;
            var batch = new List<KeyValuePair<SteamAPICall_t, object>>(s_done);
            s_done.Clear();
            foreach (var done in batch)
            {
                IPendingResultTarget target;
                if (!s_waiting.TryGetValue(done.Key, out target)) continue;
                s_waiting.Remove(done.Key);
                // As Steamworks.NET, an exception in one callback is logged and the rest still run.
                try { target.Deliver(done.Value); }
                catch (Exception e) { UnityEngine.Debug.LogError(e); }
            }
        }

        /// <summary>Drops the results not yet delivered; waiting CallResults stop waiting.</summary>
        public static void Shutdown()
        {
            s_done.Clear();
            foreach (var target in s_waiting.Values) target.Drop();
            s_waiting.Clear();
        }

        internal static SteamAPICall_t Complete(object result)
        {
            var call = new SteamAPICall_t(s_nextCall++);
            s_done.Add(new KeyValuePair<SteamAPICall_t, object>(call, result));
            return call;
        }

        internal static void Await(SteamAPICall_t call, IPendingResultTarget target)
        {
            IPendingResultTarget previous;
            if (s_waiting.TryGetValue(call, out previous) && previous != target) previous.Drop();
            s_waiting[call] = target;
        }

        internal static void StopAwaiting(SteamAPICall_t call, IPendingResultTarget target)
        {
            IPendingResultTarget current;
            if (s_waiting.TryGetValue(call, out current) && current == target) s_waiting.Remove(call);
        }
    }
}
