// Stand-in for Unity's NavMeshHit, written from the game's calls.

namespace UnityEngine
{
    /// <summary>A point found on the navigation mesh.</summary>
    public struct NavMeshHit
    {
        private Vector3 m_Position;

        public Vector3 position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }
    }
}
