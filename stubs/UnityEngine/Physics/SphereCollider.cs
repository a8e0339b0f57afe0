// Stand-in for Unity's SphereCollider, written from the game's calls.
using System;

namespace UnityEngine
{
    /// <summary>A sphere around center (local space); the radius grows with the largest axis of the scale.</summary>
    public class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = new Vector3(0f, 0f, 0f);
        [SerializeField] private float m_Radius = 0.5f;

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

        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 s = t.lossyScale;
                float r = m_Radius * Math.Max(Math.Abs(s.x), MaxAbs(s.y, s.z));
                return new Bounds(t.TransformPoint(m_Center), new Vector3(2f * r, 2f * r, 2f * r));
            }
        }
    }
}
