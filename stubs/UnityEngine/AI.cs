// Stand-in for Unity's navigation (Unity is not to be had here): the nav mesh is a flat walkable ground at
// y = 0 with no obstacles, so a path is a straight line. Only the members the game's scripts call.
using System;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public static class NavMesh
    {
        // The point on the ground below or above the source; true when it is within maxDistance.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = OnGround(sourcePosition) };
            // In this stub, areaMask is ignored, unlike Unity, which samples only the areas the
            // mask names.
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }

        internal static Vector3 OnGround(Vector3 point) => new Vector3(point.x, 0f, point.z);
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3? _destination;

        public bool SetDestination(Vector3 target)
        {
            _destination = NavMesh.OnGround(target);
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new[] { NavMesh.OnGround(transform.position), NavMesh.OnGround(targetPosition) };
            return true;
        }

        internal void Walk(float deltaTime)
        {
            if (!isStopped && _destination.HasValue)
            {
                transform.position = Vector3.MoveTowards(transform.position, _destination.Value, speed * deltaTime);
            }
        }
    }
}
