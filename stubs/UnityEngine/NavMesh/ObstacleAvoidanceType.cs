// Stand-in for Unity's ObstacleAvoidanceType, written from the game's calls.

namespace UnityEngine
{
    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        MedQualityObstacleAvoidance = 2,
        /// <summary>An agent's default.</summary>
        HighQualityObstacleAvoidance = 4
    }
}
