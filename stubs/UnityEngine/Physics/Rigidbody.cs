// Stand-in for Unity's Rigidbody, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A body's settings and motion state. Forces change velocity / angularVelocity at once by their
    /// ForceMode (Force and torque act over one fixed step, as Unity applies them at the next step);
    /// kinematic bodies ignore forces, frozen axes get no change. Each fixed step (Physics) moves the
    /// live bodies (<see cref="live"/>), see Step. Torque uses the mass as a uniform moment of inertia;
    /// the body's rotation is left as it is.
    /// </summary>
    public class Rigidbody : Component
    {
        // Persistent state (copied by Instantiate).
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyConstraints m_Constraints = RigidbodyConstraints.None;

        // Runtime state.
        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;
        private bool registered;
        private List<Collider> contacts = new List<Collider>();

        /// <summary>Bodies on active scene objects, in the order they went live.</summary>
        internal static readonly List<Rigidbody> live = new List<Rigidbody>();

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = value; }
        }

        public float drag
        {
            get { return m_Drag; }
            set { m_Drag = value; }
        }

        public bool useGravity
        {
            get { return m_UseGravity; }
            set { m_UseGravity = value; }
        }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        public Vector3 angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        /// <summary>The body's world position (its transform's).</summary>
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic) return;
            m_Velocity = m_Velocity + Freeze(Change(force, mode), 2);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (m_IsKinematic) return;
            AddForce(force, mode);
            AddTorque(Cross(position - transform.position, force), mode);
        }

        /// <summary>
        /// A push away from explosionPosition that falls off linearly to nothing at explosionRadius
        /// (no fall-off when the radius is 0); the explosion point is taken upwardsModifier lower to lift
        /// the body.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            if (m_IsKinematic) return;
            Vector3 body = transform.position;
            float distance = (body - explosionPosition).magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float strength = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
            Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 dir = body - from;
            if (dir.sqrMagnitude < 1e-12f) dir = new Vector3(0f, 1f, 0f);
            AddForce(dir.normalized * strength, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (m_IsKinematic) return;
            m_AngularVelocity = m_AngularVelocity + Freeze(Change(torque, mode), 16);
        }

        /// <summary>Torque given in the body's local axes, as a Force.</summary>
        public void AddRelativeTorque(Vector3 torque)
        {
            AddTorque(transform.TransformDirection(torque), ForceMode.Force);
        }

        private Vector3 Change(Vector3 amount, ForceMode mode)
        {
            float m = m_Mass > 0f ? m_Mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse: return amount / m;
                case ForceMode.VelocityChange: return amount;
                default: return amount * (Time.fixedDeltaTime / m);
            }
        }

        /// <summary>Zeroes the axes frozen in the constraints; xFlag is the x axis's bit (2: position, 16: rotation), y and z follow it.</summary>
        private Vector3 Freeze(Vector3 v, int xFlag)
        {
            int c = (int)m_Constraints;
            return new Vector3((c & xFlag) != 0 ? 0f : v.x,
                               (c & (xFlag << 1)) != 0 ? 0f : v.y,
                               (c & (xFlag << 2)) != 0 ? 0f : v.z);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        /// <summary>
        /// One fixed step of a non-kinematic body: gravity, drag, then the move, stopped by solid
        /// colliders (Physics.Sweep of the box around its solid colliders) with the velocity along a
        /// stopped axis dropped; stopped below, it slides on what is below it until friction stops it. OnCollisionEnter
        /// goes to both sides for each collider met that the body did not touch the step before.
        /// </summary>
        internal void Step(float dt)
        {
            if (m_IsKinematic) return;
            if (m_UseGravity) m_Velocity = m_Velocity + Freeze(Physics.gravity * dt, 2);
            if (m_Drag > 0f) m_Velocity = m_Velocity * Math.Max(0f, 1f - m_Drag * dt);
            Vector3 motion = Freeze(m_Velocity, 2) * dt, done = motion;
            Collider shape = null;
            Bounds box = new Bounds();
            foreach (Collider c in GetComponentsInChildren<Collider>())
                if (c.enabled && !c.isTrigger && c.attachedRigidbody == this)
                {
                    if (shape == null) box = c.bounds; else box.Encapsulate(c.bounds);
                    shape = c;
                }
            var met = new List<Collider>();
            CollisionFlags flags = CollisionFlags.None;
            if (shape != null) done = Physics.Sweep(box, motion, transform, met, out flags);
            transform.position = transform.position + done;
            m_Velocity = new Vector3(done.x == motion.x ? m_Velocity.x : 0f, done.y == motion.y ? m_Velocity.y : 0f, done.z == motion.z ? m_Velocity.z : 0f);
            if ((flags & CollisionFlags.Below) != 0)
            {
                // On the ground the sideways motion goes on, slowed by friction (0.6 of the weight).
                float speed = m_Velocity.magnitude, slowing = 0.6f * -Physics.gravity.y * dt;
                m_Velocity = speed > slowing ? m_Velocity * (1f - slowing / speed) : Vector3.zero;
            }
            List<Collider> before = contacts;
            contacts = met;
            foreach (Collider other in met)
                if (!before.Contains(other))
                {
                    Physics.Send(gameObject, "OnCollisionEnter", new Collision(other));
                    Physics.Send(other.gameObject, "OnCollisionEnter", new Collision(shape));
                }
        }

        private void OnEnable()
        {
            if (!registered) { live.Add(this); registered = true; Physics.Hook(); }
        }

        private void OnDisable()
        {
            contacts = new List<Collider>();
            if (registered) { live.Remove(this); registered = false; }
        }

        private void OnDestroy()
        {
            OnDisable();
        }
    }
}
