// Stand-in for the Unity engine's navigation: the walkable ground is open and flat (y = 0);
// agents walk straight to their destination, obstacles only block NavMesh.Raycast.
namespace UnityEngine.AI
{
    /// <summary>
    /// Each frame StepAll moves every enabled agent on an active object straight toward its
    /// destination in the xz plane, snapping onto it once within one step; path queries answer with
    /// a two-corner straight line.
    /// </summary>
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid,
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasDestination;

        public float speed = 3.5f;
        public Vector3 velocity { get; private set; }

        public Vector3 destination
        {
            get => m_HasDestination ? m_Destination : transform.position;
            set
            {
                m_Destination = value;
                m_HasDestination = true;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public float remainingDistance => Flat(destination - transform.position).magnitude;

        /// <summary>
        /// Always PathComplete in this stub, while Unity reports a partial or invalid path when the
        /// target cannot be reached.
        /// </summary>
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

        public NavMeshPath path => new NavMeshPath { corners = new[] { transform.position, destination }, status = pathStatus };

        /// <summary>
        /// Always succeeds with a straight line in this stub, while Unity returns false when no
        /// path is found.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0, v.z);
        }

        // Each frame: a straight walk at speed, turning to face the way.
        internal static void StepAll(float dt)
        {
            foreach (var obj in Engine.objects.ToArray())
            {
                var agent = obj.GetComponent<NavMeshAgent>();
                if (!agent || !agent.enabled || !obj.activeInHierarchy)
                {
                    continue;
                }
                var gap = Flat(agent.destination - obj.transform.position);
                float step = agent.speed * dt;
                if (!agent.m_HasDestination || gap.magnitude <= step || step <= 0)
                {
                    obj.transform.position += gap.magnitude <= step ? gap : Vector3.zero;
                    agent.velocity = Vector3.zero;
                    continue;
                }
                agent.velocity = gap.normalized * agent.speed;
                obj.transform.position += gap.normalized * step;
                obj.transform.rotation = Quaternion.LookRotation(gap);
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        // True when an enabled obstacle on an active object crosses the line from source to target.
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition) };
            var dir = (targetPosition - sourcePosition).normalized;
            foreach (var obj in Engine.objects)
            {
                var obstacle = obj.GetComponent<NavMeshObstacle>();
                if (!obstacle || !obstacle.enabled || !obj.activeInHierarchy)
                {
                    continue;
                }
                Physics.WorldBox(obj.transform, obstacle.center, obstacle.size, out var center, out var axes, out var half);
                if (Physics.RayBox(sourcePosition - center, dir, axes, half, out var distance, out _) && distance < hit.distance)
                {
                    hit = new NavMeshHit { position = sourcePosition + dir * distance, distance = distance, hit = true };
                }
            }
            return hit.hit;
        }

        // The ground point under a position, if it lies within maxDistance.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            bool near = Mathf.Abs(sourcePosition.y) <= maxDistance;
            hit = new NavMeshHit { position = near ? new Vector3(sourcePosition.x, 0, sourcePosition.z) : Vector3.zero, distance = Mathf.Abs(sourcePosition.y), hit = near };
            return near;
        }
    }
}
