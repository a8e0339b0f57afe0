// Stand-in for Unity's AudioMixer (an asset), written from the game's calls.

namespace UnityEngine.Audio
{
    /// <summary>A named mixer (name set after new).</summary>
    public class AudioMixer : Object
    {
    }
}
