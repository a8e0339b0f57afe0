// Stand-in for Unity's NavMesh queries (Unity <= 5.4 keeps them in namespace UnityEngine), written from the game's calls.

namespace UnityEngine
{
    /// <summary>The ground is walkable everywhere, so every point is its own nearest point on the mesh.</summary>
    public static class NavMesh
    {
        /// <summary>Answers the point itself (y as given) and true.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }
    }
}
