// Stand-in for Steamworks.NET's CallResult<T>, written from the game's calls.
namespace Steamworks
{
    /// <summary>
    /// Waits for the result of one asynchronous call: the one last given to Set. The result comes on
    /// the next SteamAPI.RunCallbacks after the call was made.
    /// </summary>
    public sealed class CallResult<T> : IPendingResultTarget
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private APIDispatchDelegate m_Func;
        private SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

        private CallResult(APIDispatchDelegate func) { m_Func = func; }

        public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T>(func); }

        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) m_Func = func;
            Cancel();
            m_hAPICall = hAPICall;
            if (hAPICall != SteamAPICall_t.Invalid) SteamAPI.Await(hAPICall, this);
        }

        public void Cancel()
        {
            if (m_hAPICall != SteamAPICall_t.Invalid) SteamAPI.StopAwaiting(m_hAPICall, this);
            m_hAPICall = SteamAPICall_t.Invalid;
        }

        void IPendingResultTarget.Deliver(object result)
        {
            m_hAPICall = SteamAPICall_t.Invalid;
            if (m_Func == null) return;
            if (result is T) m_Func((T)result, false);
            else m_Func(default(T), true);
        }

        void IPendingResultTarget.Drop() { m_hAPICall = SteamAPICall_t.Invalid; }
    }

    internal interface IPendingResultTarget
    {
        void Deliver(object result);
        void Drop();
    }
}
