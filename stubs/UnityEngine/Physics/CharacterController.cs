// Stand-in for Unity's CharacterController, written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A capsule collider moved by Move, which stops at solid colliders (box against box, see
    /// Physics.Sweep); isGrounded when the last Move was stopped below; velocity is the last move over
    /// that frame's deltaTime. Its shape is the capsule's (center, radius, height).
    /// </summary>
    public class CharacterController : CapsuleCollider
    {
        // Runtime state.
        private Vector3 m_Velocity;
        private CollisionFlags m_CollisionFlags = CollisionFlags.None;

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
    }
}
