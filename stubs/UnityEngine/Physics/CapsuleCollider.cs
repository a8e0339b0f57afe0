// Stand-in for Unity's CapsuleCollider, written from the host's scene building.

namespace UnityEngine
{
    /// <summary>A capsule along the object's up axis: total height (ends included) and radius, around center.</summary>
    public class CapsuleCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = new Vector3(0f, 0f, 0f);
        [SerializeField] private float m_Radius = 0.5f;
        [SerializeField] private float m_Height = 2f;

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

        public override Bounds bounds
        {
            get { return CapsuleBounds(transform, m_Center, m_Radius, m_Height); }
        }
    }
}
