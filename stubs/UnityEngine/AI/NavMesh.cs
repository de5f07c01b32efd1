// Stand-in for UnityEngine.AI: a NavMeshAgent moves straight toward its destination at its
// speed, on the walkable ground; NavMesh.SamplePosition answers the nearest point of that
// ground.

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position, normal;
        public float distance;
        public bool hit;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        /// <summary>The nearest point of the walkable ground straight under or over the source: the
        /// tops of the solid colliders on the ground and floor layers (8 and 13), which the scene's
        /// navmesh is baked from; false when that is further than maxDistance.</summary>
        public static bool SamplePosition(Vector3 source, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (c.isTrigger || !c.enabled || c.gameObject.layer != 8 && c.gameObject.layer != 13) continue;
                Bounds b = c.bounds;
                if (source.x < b.min.x || source.x > b.max.x || source.z < b.min.z || source.z > b.max.z) continue;
                float d = Mathf.Abs(b.max.y - source.y);
                if (d <= maxDistance && (!hit.hit || d < hit.distance))
                    hit = new NavMeshHit { position = new Vector3(source.x, b.max.y, source.z), normal = Vector3.up, distance = d, hit = true };
            }
            return hit.hit;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance, radius = 0.5f;
        public bool updatePosition = true, updateRotation = true;
        public bool isStopped;
        Vector3 sim, target;
        bool hasTarget, placed;

        Vector3 Sim { get { if (!placed) { sim = transform.position; placed = true; } return sim; } set { sim = value; placed = true; } }
        public Vector3 nextPosition { get => Sim; set => Sim = value; }
        public Vector3 destination { get => hasTarget ? target : Sim; set => SetDestination(value); }
        public bool SetDestination(Vector3 p) { target = p; hasTarget = true; return true; }
        public void ResetPath() { hasTarget = false; }
        public float remainingDistance => hasTarget ? Vector3.Distance(Sim, target) : 0;

        void OnEnable() { placed = false; }

        void Update()
        {
            if (hasTarget && !isStopped)
            {
                Vector3 from = Sim, to = target;
                float left = Vector3.Distance(from, to) - stoppingDistance;
                if (left > 0)
                {
                    Vector3 next = Vector3.MoveTowards(from, to, Mathf.Min(speed * Time.deltaTime, left));
                    // On the walkable ground under it, whatever the height of its destination.
                    if (NavMesh.SamplePosition(next, out NavMeshHit ground, 2, NavMesh.AllAreas)) next.y = ground.position.y;
                    Sim = next;
                    Vector3 vel = Time.deltaTime > 0 ? (Sim - from) / Time.deltaTime : Vector3.zero;
                    if (updateRotation && vel.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(vel.x, 0, vel.z));
                }
            }
            if (updatePosition) transform.position = Sim;
        }
    }
}
