// Stand-in for Unity's AudioMixerSnapshot (an asset), written from the game's calls.

namespace UnityEngine.Audio
{
    /// <summary>A named snapshot of a mixer; there is no sound to mix, so TransitionTo changes nothing.</summary>
    public class AudioMixerSnapshot : Object
    {
        public AudioMixerSnapshot(string name, AudioMixer audioMixer)
        {
            this.name = name;
        }

        public void TransitionTo(float timeToReach)
        {
        }
    }
}
