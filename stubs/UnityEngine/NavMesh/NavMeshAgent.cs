// Stand-in for Unity's NavMeshAgent (Unity <= 5.4 keeps it in namespace UnityEngine), written from the game's calls.

namespace UnityEngine
{
    /// <summary>
    /// An agent on a ground that is walkable everywhere: a path is the straight line from the agent to
    /// its target (two corners, complete). While enabled, not stopped and short of its stopping
    /// distance, it walks that line at its speed each frame, turning at its angular speed. As in Unity, the path calls need an
    /// active, enabled agent (else they log an error and do nothing), disabling the agent drops its path,
    /// and `path` hands out a copy.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        // Persistent state (copied by Instantiate).
        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_AngularSpeed = 120f;
        [SerializeField] private float m_Acceleration = 8f;
        [SerializeField] private float m_StoppingDistance;
        [SerializeField] private bool m_AutoBraking = true;
        [SerializeField] private float m_Height = 2f;
        [SerializeField] private ObstacleAvoidanceType m_ObstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        [SerializeField] private bool m_UpdateRotation = true;

        // Runtime state.
        private readonly NavMeshPath currentPath = new NavMeshPath();
        private bool hasCurrentPath;
        private Vector3 m_Destination;
        private Vector3 m_Velocity;
        private bool stopped;

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        /// <summary>Turning speed in degrees a second.</summary>
        public float angularSpeed
        {
            get { return m_AngularSpeed; }
            set { m_AngularSpeed = value; }
        }

        public float acceleration
        {
            get { return m_Acceleration; }
            set { m_Acceleration = value; }
        }

        public float stoppingDistance
        {
            get { return m_StoppingDistance; }
            set { m_StoppingDistance = value; }
        }

        public bool autoBraking
        {
            get { return m_AutoBraking; }
            set { m_AutoBraking = value; }
        }

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        public ObstacleAvoidanceType obstacleAvoidanceType
        {
            get { return m_ObstacleAvoidanceType; }
            set { m_ObstacleAvoidanceType = value; }
        }

        /// <summary>Whether the agent turns its object to face where it goes.</summary>
        public bool updateRotation
        {
            get { return m_UpdateRotation; }
            set { m_UpdateRotation = value; }
        }

        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        /// <summary>Every point is on the mesh, so an active, enabled agent is on it.</summary>
        public bool isOnNavMesh
        {
            get { return isActiveAndEnabled; }
        }

        public bool hasPath
        {
            get { return hasCurrentPath; }
        }

        /// <summary>The target of the current path; setting it is SetDestination.</summary>
        public Vector3 destination
        {
            get { return m_Destination; }
            set { SetDestination(value); }
        }

        /// <summary>A copy of the current path (no corners and PathInvalid when there is none); setting it is SetPath.</summary>
        public NavMeshPath path
        {
            get
            {
                NavMeshPath copy = new NavMeshPath();
                CopyPath(currentPath, copy);
                return copy;
            }
            set { SetPath(value); }
        }

        /// <summary>The corner the agent heads for: the path's next corner, or its own position without a path.</summary>
        public Vector3 steeringTarget
        {
            get { return hasCurrentPath && currentPath.cornerCount > 1 ? currentPath.Corner(1) : transform.position; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!CheckActive("SetDestination")) return false;
            currentPath.Set(new Vector3[] { transform.position, target }, NavMeshPathStatus.PathComplete);
            hasCurrentPath = true;
            m_Destination = target;
            return true;
        }

        /// <summary>Fills path with the straight path from the agent to targetPosition.</summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            if (!CheckActive("CalculatePath")) return false;
            path.Set(new Vector3[] { transform.position, targetPosition }, NavMeshPathStatus.PathComplete);
            return true;
        }

        /// <summary>Follows the given path from now on; its last corner becomes the destination.</summary>
        public bool SetPath(NavMeshPath path)
        {
            if (!CheckActive("SetPath")) return false;
            if (path == null || path.cornerCount == 0 || path.status == NavMeshPathStatus.PathInvalid)
            {
                ResetPath();
                return false;
            }
            CopyPath(path, currentPath);
            hasCurrentPath = true;
            m_Destination = path.Corner(path.cornerCount - 1);
            return true;
        }

        public void ResetPath()
        {
            if (!CheckActive("ResetPath")) return;
            ClearPath();
        }

        /// <summary>Holds the agent where it is; the path is kept for Resume.</summary>
        public void Stop()
        {
            if (!CheckActive("Stop")) return;
            stopped = true;
        }

        public void Resume()
        {
            if (!CheckActive("Resume")) return;
            stopped = false;
        }

        /// <summary>
        /// Moves the agent to newPosition at once (only an active, enabled agent); a current path then
        /// starts from there.
        /// </summary>
        public bool Warp(Vector3 newPosition)
        {
            if (!isActiveAndEnabled) return false;
            transform.position = newPosition;
            if (hasCurrentPath)
                currentPath.Set(new Vector3[] { newPosition, m_Destination }, NavMeshPathStatus.PathComplete);
            return true;
        }

        /// <summary>
        /// Whether the straight line on the ground to targetPosition is blocked: true when a solid
        /// collider (not a trigger, an agent's or a character's) crosses it half a unit above the
        /// ground; hit is where it is blocked, else targetPosition.
        /// </summary>
        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            hit = new NavMeshHit();
            hit.position = targetPosition;
            Vector3 lift = new Vector3(0f, 0.5f, 0f), from = transform.position + lift;
            RaycastHit blocked;
            if (!Physics.Raycast(from, targetPosition + lift - from, out blocked, (targetPosition + lift - from).magnitude, ~0,
                c => c.isTrigger || c is CharacterController || c.GetComponentInParent<NavMeshAgent>() != null)) return false;
            hit.position = blocked.point - lift;
            return true;
        }

        private void Update()
        {
            Vector3 to = m_Destination - transform.position;
            to.y = 0f;
            float distance = to.magnitude;
            if (!hasCurrentPath || stopped || distance <= Mathf.Max(m_StoppingDistance, 0.01f))
            {
                m_Velocity = Vector3.zero;
                return;
            }
            Vector3 direction = to / distance;
            transform.position += direction * Mathf.Min(m_Speed * Time.deltaTime, distance);
            m_Velocity = direction * m_Speed;
            if (m_UpdateRotation)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(direction), m_AngularSpeed * Time.deltaTime);
            currentPath.Set(new Vector3[] { transform.position, m_Destination }, NavMeshPathStatus.PathComplete);
        }

        private bool CheckActive(string method)
        {
            if (isActiveAndEnabled) return true;
            Debug.LogError("\"" + method + "\" can only be called on an active agent that has been placed on a NavMesh.");
            return false;
        }

        private void ClearPath()
        {
            currentPath.Set(new Vector3[0], NavMeshPathStatus.PathInvalid);
            hasCurrentPath = false;
            m_Velocity = new Vector3(0f, 0f, 0f);
        }

        private static void CopyPath(NavMeshPath from, NavMeshPath to)
        {
            to.Set(from.corners, from.status);
        }

        private void OnDisable()
        {
            ClearPath();
            stopped = false;
        }
    }
}
