// Stand-in for Unity's navigation (UnityEngine.AI): an agent walks in a straight line toward its
// destination at its speed, turning to face the way it goes. Plain own code.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        internal Vector3 destination;
        internal bool valid;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool updateRotation = true;
        public bool isStopped;
        [System.NonSerialized] Vector3 target;
        [System.NonSerialized] bool hasPath;
        [System.NonSerialized] Vector3 moving;

        public bool SetDestination(Vector3 destination)
        {
            target = destination;
            hasPath = true;
            return true;
        }
        public Vector3 destination { get { return hasPath ? target : transform.position; } set { SetDestination(value); } }
        /// <summary>Paths are straight lines worked out at once, so none is ever pending.</summary>
        public bool pathPending { get { return false; } }
        /// <summary>Straight-line distance to the destination; 0 without a path.</summary>
        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, target) : 0; } }
        public Vector3 velocity { get { return moving; } set { moving = value; } }
        public NavMeshPath path
        {
            get { return new NavMeshPath { destination = target, valid = hasPath }; }
            set { if (value != null && value.valid) SetDestination(value.destination); else ResetPath(); }
        }
        public void ResetPath() { hasPath = false; moving = Vector3.zero; }
        /// <summary>Stops the agent for good: nothing here resumes it.</summary>
        public void Stop() { isStopped = true; moving = Vector3.zero; }

        internal override void Tick()
        {
            Vector3 to = target - transform.position;
            if (!hasPath || isStopped || speed <= 0 || to.magnitude < 0.0001f) { moving = Vector3.zero; return; }
            float step = Mathf.Min(speed * Time.deltaTime, to.magnitude);
            moving = to.normalized * speed;
            transform.position += to.normalized * step;
            Vector3 flat = new Vector3(to.x, 0, to.z);
            if (updateRotation && flat.sqrMagnitude > 0.0001f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
