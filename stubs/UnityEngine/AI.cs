// Stand-in for the engine's navigation: with no baked mesh every point is reachable, so an agent walks a
// straight line to its destination and NavMesh.CalculatePath gives a complete straight path.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, angularSpeed = 120f, stoppingDistance;
        Vector3 target, motion;
        bool hasTarget;

        public Vector3 destination { get => hasTarget ? target : transform.position; set { target = value; hasTarget = true; } }
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public Vector3 velocity => enabled ? motion : Vector3.zero;

        internal override void EngineUpdate()
        {
            motion = Vector3.zero;
            if (!hasTarget) return;
            Vector3 pos = transform.position, to = target - pos;
            float dist = to.magnitude, step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            if (step <= 0f) return;
            Vector3 dir = to / dist;
            transform.position = pos + dir * step;
            motion = dir * speed;
            // The agent turns to face where it walks, at most angularSpeed degrees per second.
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-8f)
            {
                Quaternion from = transform.rotation, look = Quaternion.LookRotation(flat);
                float angle = Vector3.Angle(from * Vector3.forward, flat), max = angularSpeed * Time.deltaTime;
                transform.rotation = angle <= max ? look : Quaternion.Slerp(from, look, max / angle);
            }
        }
    }

    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
        public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
}
