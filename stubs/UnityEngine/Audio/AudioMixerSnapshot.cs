// Stand-in for Unity's AudioMixerSnapshot (an asset), written from the game's calls.

namespace UnityEngine.Audio
{
    /// <summary>A named snapshot of a mixer; TransitionTo is recorded on that mixer (and on the snapshot).</summary>
    public class AudioMixerSnapshot : Object
    {
        private readonly AudioMixer m_AudioMixer;

        public AudioMixerSnapshot()
        {
        }

        public AudioMixerSnapshot(string name, AudioMixer audioMixer)
        {
            this.name = name;
            m_AudioMixer = audioMixer;
        }

        /// <summary>The mixer this snapshot belongs to (null when made without one).</summary>
        public AudioMixer audioMixer
        {
            get { return m_AudioMixer; }
        }

        /// <summary>How many times TransitionTo was called, and the timeToReach of the latest call.</summary>
        public int transitionCount { get; private set; }
        public float lastTransitionTime { get; private set; }

        public void TransitionTo(float timeToReach)
        {
            transitionCount++;
            lastTransitionTime = timeToReach;
            if (m_AudioMixer != null) m_AudioMixer.RecordTransition(this, timeToReach);
        }
    }
}
