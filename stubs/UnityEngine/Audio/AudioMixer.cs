// Stand-in for Unity's AudioMixer (an asset), written from the game's calls.

namespace UnityEngine.Audio
{
    /// <summary>A named mixer (name set after new); it records the snapshot last transitioned to and the time asked for.</summary>
    public class AudioMixer : Object
    {
        /// <summary>The snapshot of the latest TransitionTo call (null before any).</summary>
        public AudioMixerSnapshot currentSnapshot { get; private set; }

        /// <summary>The timeToReach of that call, in seconds.</summary>
        public float transitionTime { get; private set; }

        internal void RecordTransition(AudioMixerSnapshot snapshot, float timeToReach)
        {
            currentSnapshot = snapshot;
            transitionTime = timeToReach;
        }
    }
}
