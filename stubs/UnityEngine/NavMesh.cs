// Stand-in for Unity's engine: NavMeshAgent, NavMesh and NavMeshHit. The whole world is walkable: an agent walks
// straight to its destination.
namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        /// <summary>Every point is on the mesh: answers the point given.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }

        public static int GetNavMeshLayerFromName(string layerName)
        {
            return 0;
        }
    }

    /// <summary>Walks straight to its destination at its speed, facing the way it goes, until within stoppingDistance;
    /// not while disabled or stopped.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        private Vector3 Destination;
        private bool HasPath;
        private bool Stopped;

        public Vector3 destination
        {
            get { return Destination; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            Destination = target;
            HasPath = true;
            return true;
        }

        public bool hasPath
        {
            get { return HasPath; }
        }

        public NavMeshPathStatus pathStatus
        {
            get { return NavMeshPathStatus.PathComplete; }
        }

        /// <summary>Straight-line distance left; 0 with no path.</summary>
        public float remainingDistance
        {
            get { return HasPath ? Vector3.Distance(transform.position, Destination) : 0f; }
        }

        public void Stop()
        {
            Stopped = true;
        }

        public void Resume()
        {
            Stopped = false;
        }

        internal override void EngineUpdate()
        {
            if (!EnabledValue || Stopped || !HasPath)
            {
                return;
            }
            Vector3 Position = transform.position;
            Vector3 Offset = Destination - Position;
            float Distance = Offset.magnitude;
            if (Distance <= stoppingDistance)
            {
                return;
            }
            Vector3 Way = Offset / Distance;
            float Step = speed * Time.deltaTime;
            // The last step ends a little inside stoppingDistance (or on the destination), so that
            // arrival checks against it hold despite rounding.
            transform.position = Step >= Distance - stoppingDistance
                ? Destination - Way * Mathf.Max(0f, stoppingDistance - 0.001f)
                : Position + Way * Step;
            Vector3 Flat = new Vector3(Way.x, 0f, Way.z);
            if (Flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(Flat);
            }
        }
    }
}
