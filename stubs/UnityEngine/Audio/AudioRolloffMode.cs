// Stand-in for Unity's AudioRolloffMode, written from the game's calls.

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1
    }
}
