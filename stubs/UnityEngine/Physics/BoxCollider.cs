// Stand-in for Unity's BoxCollider, written from the game's calls and the host's scene building.
using System;

namespace UnityEngine
{
    /// <summary>A box of the given size around center, both in the object's local space.</summary>
    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = new Vector3(0f, 0f, 0f);
        [SerializeField] private Vector3 m_Size = new Vector3(1f, 1f, 1f);

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>
        /// Computed from the transform on every read, even when disabled or inactive; Unity returns
        /// an empty box for a disabled collider or inactive object.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 half = m_Size * 0.5f;
                Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = m_Center + new Vector3((i & 1) == 0 ? -half.x : half.x,
                                                             (i & 2) == 0 ? -half.y : half.y,
                                                             (i & 4) == 0 ? -half.z : half.z);
                    Vector3 p = t.TransformPoint(corner);
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return FromMinMax(min, max);
            }
        }
    }
}
