// Stand-in for Unity's CharacterController, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A capsule collider moved by Move, which stops at solid colliders (box against box, see
    /// Physics.Sweep); isGrounded when the last Move was stopped below; velocity is the last move over
    /// that frame's deltaTime.
    /// </summary>
    public class CharacterController : Collider
    {
        [SerializeField] private Vector3 m_Center = new Vector3(0f, 0f, 0f);
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;

        // Runtime state.
        private Vector3 m_Velocity;
        private CollisionFlags m_CollisionFlags = CollisionFlags.None;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        /// <summary>How fast the controller moved in its last Move.</summary>
        public Vector3 velocity
        {
            get { return m_Velocity; }
        }

        /// <summary>True when the last Move ended touching something below.</summary>
        public bool isGrounded
        {
            get { return (m_CollisionFlags & CollisionFlags.Below) != 0; }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 done = Physics.Sweep(bounds, motion, transform, new List<Collider>(), out m_CollisionFlags);
            transform.position = transform.position + done;
            float dt = Time.deltaTime;
            m_Velocity = dt > 0f ? done / dt : new Vector3(0f, 0f, 0f);
            return m_CollisionFlags;
        }

        public override Bounds bounds
        {
            get { return CapsuleBounds(transform, m_Center, m_Radius, m_Height); }
        }
    }
}
