// Stand-in for Unity's AudioSource, written from the game's calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Plays its clip silently: Play makes isPlaying true for the clip's length (divided by the pitch,
    /// counted in unscaled time as audio ignores timeScale, forever while loop is set); Stop, disabling
    /// the component or deactivating its object end it. PlayOneShot sounds do not change isPlaying.
    /// Volume is kept within 0..1.
    /// </summary>
    public class AudioSource : Behaviour
    {
        // Persistent state (copied by Instantiate).
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private float m_SpatialBlend;
        [SerializeField] private float m_Spread;
        [SerializeField] private float m_MinDistance = 1f;
        [SerializeField] private float m_MaxDistance = 500f;
        [SerializeField] private AudioRolloffMode m_RolloffMode = AudioRolloffMode.Logarithmic;
        [SerializeField] private UnityEngine.Audio.AudioMixerGroup m_OutputAudioMixerGroup;

        // Runtime state.
        private bool playing;
        private float playedTime;   // seconds of the clip played so far

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public float spatialBlend
        {
            get { return m_SpatialBlend; }
            set { m_SpatialBlend = value; }
        }

        public float spread
        {
            get { return m_Spread; }
            set { m_Spread = value; }
        }

        public float minDistance
        {
            get { return m_MinDistance; }
            set { m_MinDistance = value; }
        }

        public float maxDistance
        {
            get { return m_MaxDistance; }
            set { m_MaxDistance = value; }
        }

        public AudioRolloffMode rolloffMode
        {
            get { return m_RolloffMode; }
            set { m_RolloffMode = value; }
        }

        public UnityEngine.Audio.AudioMixerGroup outputAudioMixerGroup
        {
            get { return m_OutputAudioMixerGroup; }
            set { m_OutputAudioMixerGroup = value; }
        }

        /// <summary>True from Play until the clip has played through (or Stop).</summary>
        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Starts the clip from its beginning; nothing plays without a clip or while inactive.</summary>
        public void Play()
        {
            playedTime = 0f;
            playing = m_Clip != null && isActiveAndEnabled;
        }

        public void Stop()
        {
            playing = false;
            playedTime = 0f;
        }

        /// <summary>Plays a clip over whatever plays, without touching clip or isPlaying.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            // Nothing to hear headless; the clip is not kept and isPlaying stays as it is.
        }

        /// <summary>Plays clip at position on a new "One shot audio" object that is destroyed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip == null) return;
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.Play();
            Destroy(go, clip.length);
        }

        private void Update()
        {
            if (!playing) return;
            if (m_Clip == null) { Stop(); return; }
            playedTime += Time.unscaledDeltaTime * Math.Abs(m_Pitch);
            if (playedTime < m_Clip.length) return;
            if (m_Loop && m_Clip.length > 0f) playedTime %= m_Clip.length;
            else Stop();
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
