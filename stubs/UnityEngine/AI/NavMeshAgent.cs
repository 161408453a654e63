// Stands in for the Unity engine's navigation part: the agent moves its transform straight toward its destination (no navmesh).
namespace UnityEngine.AI
{
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool hasTarget;

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			hasTarget = true;
			return true;
		}

		void Update()
		{
			if (!hasTarget)
				return;
			Vector3 to = target - transform.position;
			float dist = to.magnitude;
			if (dist <= 0f)
				return;
			float step = Mathf.Min(speed * Time.deltaTime, dist);
			Vector3 dir = to / dist;
			transform.position = transform.position + dir * step;
			if (dir.x != 0f || dir.z != 0f)
				transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
		}
	}
}
