// Stand-in for Unity's AudioClip (a sound asset), written from the game's calls.

namespace UnityEngine
{
    /// <summary>A named sound of a given length in seconds; there are no samples.</summary>
    public class AudioClip : Object
    {
        private readonly float m_Length;

        /// <summary>A clip of length 0 (name set after new).</summary>
        public AudioClip()
        {
        }

        public AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        /// <summary>Length of the sound in seconds.</summary>
        public float length
        {
            get { return m_Length; }
        }
    }
}
