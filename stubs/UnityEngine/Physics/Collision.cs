// Stand-in for Unity's Collision (the argument of OnCollisionEnter), written from the game's calls.

namespace UnityEngine
{
    /// <summary>Describes a contact for OnCollisionEnter: the other collider and its transform.</summary>
    public class Collision
    {
        private readonly Collider m_Collider;

        internal Collision(Collider other)
        {
            m_Collider = other;
        }

        /// <summary>The collider that was hit.</summary>
        public Collider collider
        {
            get { return m_Collider; }
        }

        public Transform transform
        {
            get { return m_Collider != null ? m_Collider.transform : null; }
        }
    }
}
