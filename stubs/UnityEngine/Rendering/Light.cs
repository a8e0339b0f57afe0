// Stand-in for Unity's Light, written from the game's calls.

namespace UnityEngine
{
    /// <summary>A light's settings, kept; nothing is lit.</summary>
    public class Light : Behaviour
    {
        [SerializeField] private float m_Intensity = 1f;
        [SerializeField] private float m_SpotAngle = 30f;
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private float m_Range = 10f;

        public float intensity
        {
            get { return m_Intensity; }
            set { m_Intensity = value; }
        }

        public float spotAngle
        {
            get { return m_SpotAngle; }
            set { m_SpotAngle = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public float range
        {
            get { return m_Range; }
            set { m_Range = value; }
        }
    }
}
