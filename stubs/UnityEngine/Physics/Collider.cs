// Stand-in for Unity's Collider, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the collider shapes. A collider is "live" (found by physics) while it is enabled and its
    /// GameObject is active in a scene; the live ones are kept in <see cref="live"/> through the
    /// OnEnable/OnDisable/OnDestroy messages the core sends to every component.
    /// </summary>
    public abstract class Collider : Component
    {
        // Persistent state (copied by Instantiate).
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        // Runtime state.
        private bool objectActive;   // between OnEnable and OnDisable: the GameObject is active in a scene
        private bool registered;

        /// <summary>Colliders that are enabled on active scene objects, in the order they went live.</summary>
        internal static readonly List<Collider> live = new List<Collider>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; UpdateRegistration(); }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        /// <summary>World-space axis-aligned box around the shape.</summary>
        public abstract Bounds bounds { get; }

        /// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>The point of the bounding box nearest to position (position itself when inside).</summary>
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds b = bounds;
            Vector3 min = b.center - b.extents;
            Vector3 max = b.center + b.extents;
            return new Vector3(Clamp(position.x, min.x, max.x), Clamp(position.y, min.y, max.y), Clamp(position.z, min.z, max.z));
        }

        private void OnEnable()
        {
            objectActive = true;
            UpdateRegistration();
        }

        private void OnDisable()
        {
            objectActive = false;
            UpdateRegistration();
        }

        private void OnDestroy()
        {
            objectActive = false;
            UpdateRegistration();
        }

        private void UpdateRegistration()
        {
            bool shouldBeLive = objectActive && m_Enabled;
            if (shouldBeLive && !registered) { live.Add(this); registered = true; Physics.Hook(); }
            else if (!shouldBeLive && registered) { live.Remove(this); registered = false; }
        }

        private static float Clamp(float v, float min, float max)
        {
            return v < min ? min : (v > max ? max : v);
        }

        // Shape helpers shared by the subclasses.

        internal static float MaxAbs(float a, float b)
        {
            return Math.Max(Math.Abs(a), Math.Abs(b));
        }

        internal static Bounds FromMinMax(Vector3 min, Vector3 max)
        {
            return new Bounds((min + max) * 0.5f, max - min);
        }

        /// <summary>Bounds of a capsule along the transform's up axis (the shape of CapsuleCollider and CharacterController).</summary>
        internal static Bounds CapsuleBounds(Transform t, Vector3 center, float radius, float height)
        {
            Vector3 scale = t.lossyScale;
            float r = radius * MaxAbs(scale.x, scale.z);
            float half = Math.Max(height * Math.Abs(scale.y) * 0.5f, r);
            Vector3 c = t.TransformPoint(center);
            Vector3 axis = t.up * (half - r);
            Vector3 a = c + axis, b = c - axis;
            Vector3 min = new Vector3(Math.Min(a.x, b.x) - r, Math.Min(a.y, b.y) - r, Math.Min(a.z, b.z) - r);
            Vector3 max = new Vector3(Math.Max(a.x, b.x) + r, Math.Max(a.y, b.y) + r, Math.Max(a.z, b.z) + r);
            return FromMinMax(min, max);
        }
    }
}
