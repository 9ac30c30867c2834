// Stand-in for the engine's navigation: NavMeshAgent walks its transform straight to its destination
// at its speed (no mesh, no obstacles), facing the way it moves when updateRotation is set.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        public float speed = 3.5f, stoppingDistance;
        public bool isStopped, updateRotation = true;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0f;

        public bool SetDestination(Vector3 target) { this.target = target; hasPath = true; return true; }
        public void ResetPath() { hasPath = false; velocity = Vector3.zero; }
        public bool Warp(Vector3 position) { transform.position = position; ResetPath(); return true; }

        protected internal override void EngineUpdate()
        {
            velocity = Vector3.zero;
            float left = remainingDistance - stoppingDistance;
            if (!hasPath || isStopped || left <= 0f || Time.deltaTime <= 0f) return;
            var dir = (target - transform.position).normalized;
            float step = Mathf.Min(speed * Time.deltaTime, left);
            transform.position += dir * step;
            velocity = dir * (step / Time.deltaTime);
            var flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
