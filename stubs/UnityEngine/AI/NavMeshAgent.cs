// Stand-in for UnityEngine.AI's NavMeshAgent: walks straight to its destination at its speed, stopping within stoppingDistance.
namespace UnityEngine.AI
{
	public sealed class NavMeshAgent : Behaviour
	{
		[SerializeField]
		private float m_Speed = 3.5f;

		[SerializeField]
		private float m_AngularSpeed = 120f;

		[SerializeField]
		private float m_StoppingDistance;

		[System.NonSerialized]
		private Vector3 m_Destination;

		[System.NonSerialized]
		private bool hasDestination;

		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float angularSpeed { get { return m_AngularSpeed; } set { m_AngularSpeed = value; } }
		public float stoppingDistance { get { return m_StoppingDistance; } set { m_StoppingDistance = value; } }
		public bool isStopped { get; set; }

		public Vector3 destination
		{
			get { return hasDestination ? m_Destination : transform.position; }
			set { SetDestination(value); }
		}

		public float remainingDistance
		{
			get { return hasDestination ? Vector3.Distance(transform.position, m_Destination) : 0f; }
		}

		public bool SetDestination(Vector3 target)
		{
			m_Destination = target;
			hasDestination = true;
			return true;
		}

		private void Update()
		{
			if (!hasDestination || isStopped || remainingDistance <= m_StoppingDistance)
			{
				return;
			}

			// Each frame the agent steps in a straight line at constant speed and never turns;
			// unlike Unity, angularSpeed is ignored and no navmesh path is followed.
			transform.position = Vector3.MoveTowards(transform.position, m_Destination, m_Speed * Time.deltaTime);
		}
	}
}
