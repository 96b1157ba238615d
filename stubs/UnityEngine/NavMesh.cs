// Stand-in for Unity's engine: NavMeshAgent, NavMesh and NavMeshHit. The whole world is walkable: an agent walks
// straight over the ground to its destination.
namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        PathComplete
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

        /// <summary>Straight distance left over the ground; 0 with no path.</summary>
        public float remainingDistance
        {
            get { return HasPath ? Flat(Destination - transform.position).magnitude : 0f; }
        }

        private static Vector3 Flat(Vector3 Offset)
        {
            return new Vector3(Offset.x, 0f, Offset.z);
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
            Vector3 Offset = Flat(Destination - Position);
            float Distance = Offset.magnitude;
            if (Distance <= stoppingDistance)
            {
                return;
            }
            Vector3 Way = Offset / Distance;
            float Step = speed * Time.deltaTime;
            // The last step ends a little inside stoppingDistance (or on the spot), so that arrival
            // checks against it hold despite rounding.
            Position += Way * (Step >= Distance - stoppingDistance ? Distance - Mathf.Max(0f, stoppingDistance - 0.001f) : Step);
            // It keeps to the ground it walks over, stepping up at most half a unit.
            float Ground;
            if (Physics.GroundBelow(Position, 0.5f, out Ground))
            {
                Position.y = Ground;
            }
            transform.position = Position;
            transform.rotation = Quaternion.LookRotation(Way);
        }
    }
}
