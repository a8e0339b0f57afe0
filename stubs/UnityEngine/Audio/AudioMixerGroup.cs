// Stand-in for Unity's AudioMixerGroup (an asset), written from the game's calls.

namespace UnityEngine.Audio
{
    /// <summary>A named output group (name set after new) that an AudioSource can be routed to.</summary>
    public class AudioMixerGroup : Object
    {
    }
}
