// Stand-in for Unity's ParticleSystem, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Particles as plain records: each is born at the system's position and lives startLifetime
    /// seconds (scaled time); they do not move or draw. While playing and enableEmission is set the
    /// system emits emissionRate particles a second; Emit adds some at once, playing or not; there are
    /// never more than maxParticles. A system that does not loop stops emitting after duration and stays
    /// playing until its last particle is gone, then it is stopped. Stop ends playing at once and the
    /// particles live out their time; isStopped is true once stopped with no particle left. Play, Stop
    /// and Clear act on the child systems too (Play(false) on this one only); enabling the object
    /// plays when playOnAwake is set, disabling it stops and clears.
    /// </summary>
    public class ParticleSystem : Component
    {
        /// <summary>One live particle.</summary>
        public struct Particle
        {
            private Vector3 m_Position;
            internal float remainingLifetime;

            public Vector3 position
            {
                get { return m_Position; }
                set { m_Position = value; }
            }
        }

        // Persistent state (copied by Instantiate).
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private float m_StartLifetime = 5f;
        [SerializeField] private float m_StartSize = 1f;
        [SerializeField] private float m_StartSpeed = 5f;
        [SerializeField] private bool m_EnableEmission = true;
        [SerializeField] private float m_EmissionRate = 10f;
        [SerializeField] private int m_MaxParticles = 1000;

        // Runtime state.
        private readonly List<Particle> particles = new List<Particle>();
        private bool playing;
        private float playTime;        // seconds since Play
        private float emitRemainder;   // the part of a particle due but not yet emitted

        /// <summary>Length of one cycle in seconds.</summary>
        public float duration
        {
            get { return m_Duration; }
            set { m_Duration = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// <summary>Whether the system plays by itself when its object becomes active.</summary>
        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float startLifetime
        {
            get { return m_StartLifetime; }
            set { m_StartLifetime = value; }
        }

        public float startSize
        {
            get { return m_StartSize; }
            set { m_StartSize = value; }
        }

        public float startSpeed
        {
            get { return m_StartSpeed; }
            set { m_StartSpeed = value; }
        }

        public bool enableEmission
        {
            get { return m_EnableEmission; }
            set { m_EnableEmission = value; }
        }

        /// <summary>Particles emitted a second while playing.</summary>
        public float emissionRate
        {
            get { return m_EmissionRate; }
            set { m_EmissionRate = value; }
        }

        public int maxParticles
        {
            get { return m_MaxParticles; }
            set { m_MaxParticles = value; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public bool isStopped
        {
            get { return !playing && particles.Count == 0; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (!withChildren) { StartPlaying(); return; }
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.StartPlaying();
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.playing = false;
        }

        /// <summary>Removes every particle.</summary>
        public void Clear()
        {
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) ps.particles.Clear();
        }

        /// <summary>Adds count particles at the system's position now.</summary>
        public void Emit(int count)
        {
            Vector3 at = transform.position;
            for (int i = 0; i < count && particles.Count < m_MaxParticles; i++)
            {
                Particle p = new Particle();
                p.position = at;
                p.remainingLifetime = m_StartLifetime;
                particles.Add(p);
            }
        }

        /// <summary>Copies the live particles into the array (as many as fit) and answers how many were copied.</summary>
        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(this.particles.Count, particles.Length);
            this.particles.CopyTo(0, particles, 0, n);
            return n;
        }

        /// <summary>Replaces the live particles with the first size ones of the array.</summary>
        public void SetParticles(Particle[] particles, int size)
        {
            this.particles.Clear();
            int n = Math.Min(Math.Min(size, particles.Length), m_MaxParticles);
            for (int i = 0; i < n; i++) this.particles.Add(particles[i]);
        }

        private void StartPlaying()
        {
            if (playing) return;
            playing = true;
            playTime = 0f;
            emitRemainder = 0f;
        }

        private void Update()
        {
            float dt = Time.deltaTime;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                Particle p = particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) particles.RemoveAt(i);
                else particles[i] = p;
            }
            if (!playing) return;

            bool emitting = m_Loop || playTime < m_Duration;
            playTime += dt;
            if (emitting && m_EnableEmission && m_EmissionRate > 0f)
            {
                float due = emitRemainder + m_EmissionRate * dt;
                int whole = (int)due;
                emitRemainder = due - whole;
                Emit(whole);
            }
            if (!m_Loop && playTime >= m_Duration && particles.Count == 0) playing = false;
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake) StartPlaying();
        }

        private void OnDisable()
        {
            playing = false;
            particles.Clear();
        }
    }
}
