// Stand-in for UnityEngine's Rigidbody: moved by its velocity (and gravity) each fixed step, resting on colliders below it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		[SerializeField] float m_Mass = 1f;
		[SerializeField] bool m_UseGravity = true;
		[SerializeField] bool m_IsKinematic;
		[SerializeField] RigidbodyConstraints m_Constraints;

		Vector3 _velocity;
		Vector3 _angularVelocity;
		Vector3 _velocityChange;
		HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
		public Vector3 velocity { get { return _velocity; } set { _velocity = value; } }
		public Vector3 angularVelocity { get { return _angularVelocity; } set { _angularVelocity = value; } }

		// Forces gather until the next fixed step, as in Unity.
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.Force: _velocityChange += force * (Time.fixedDeltaTime / m_Mass); break;
				case ForceMode.Acceleration: _velocityChange += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: _velocityChange += force / m_Mass; break;
				default: _velocityChange += force; break;
			}
		}

		bool Frozen(RigidbodyConstraints c)
		{
			return (m_Constraints & c) != 0;
		}

		void FixedUpdate()
		{
			float dt = Time.fixedDeltaTime;
			if (!m_IsKinematic)
			{
				Vector3 v = _velocity + _velocityChange;
				if (m_UseGravity)
					v += Physics.gravity * dt;
				if (Frozen(RigidbodyConstraints.FreezePositionX)) v.x = 0f;
				if (Frozen(RigidbodyConstraints.FreezePositionY)) v.y = 0f;
				if (Frozen(RigidbodyConstraints.FreezePositionZ)) v.z = 0f;
				Vector3 move = v * dt;
				// Only falls are checked, by a ray down from each collider's bounds centre; other
				// moves pass through colliders, unlike Unity.
				if (move.y < 0f)
				{
					float fall = Land(-move.y);
					if (fall < -move.y)
					{
						move.y = -fall;
						v.y = 0f;
					}
				}
				_velocity = v;
				transform.position += move;
				// Angular velocity never decays here; Unity's default angular drag of 0.05 slows
				// it each step.
				Vector3 w = _angularVelocity;
				if (Frozen(RigidbodyConstraints.FreezeRotationX)) w.x = 0f;
				if (Frozen(RigidbodyConstraints.FreezeRotationY)) w.y = 0f;
				if (Frozen(RigidbodyConstraints.FreezeRotationZ)) w.z = 0f;
				if (w.sqrMagnitude > 0f)
					transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * transform.rotation;
			}
			_velocityChange = Vector3.zero;
			Touch();
		}

		// How far the body may fall before one of its solid colliders rests on another collider below.
		float Land(float fall)
		{
			foreach (Collider own in GetComponents<Collider>())
			{
				if (!own.enabled || own.isTrigger)
					continue;
				Bounds b = own.bounds;
				float below = b.center.y - b.min.y;
				List<RaycastHit> hits = Physics.Cast(b.center, Vector3.down, below + fall, Physics.AllLayers,
					c => c.isTrigger || c.attachedRigidbody == this || Physics.Ignored(own, c));
				if (hits.Count > 0)
					fall = Mathf.Max(Mathf.Min(fall, hits[0].distance - below), 0f);
			}
			return fall;
		}

		// Sends OnTriggerEnter/OnTriggerExit when one of this body's colliders starts or stops overlapping a trigger.
		void Touch()
		{
			var now = new HashSet<(Collider, Collider)>();
			Collider[] own = GetComponents<Collider>();
			foreach (Collider trigger in Physics.Live(Physics.AllLayers))
			{
				// Only other triggers count and only enter and exit are sent; Unity also sends
				// OnTriggerStay, collision messages, and events for this body's triggers on solid
				// colliders.
				if (!trigger.isTrigger || trigger.attachedRigidbody == this)
					continue;
				foreach (Collider mine in own)
					if (mine.enabled && !Physics.Ignored(mine, trigger) && ShapeMath.Gap(mine.Closest, trigger.Closest, mine.bounds.center) < 1e-4f)
						now.Add((mine, trigger));
			}
			foreach (var pair in now)
				if (!_touching.Contains(pair))
					Send("OnTriggerEnter", pair.Item1, pair.Item2);
			foreach (var pair in _touching)
				if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null)
					Send("OnTriggerExit", pair.Item1, pair.Item2);
			_touching = now;
		}

		static void Send(string message, Collider mine, Collider trigger)
		{
			trigger.gameObject.SendMessage(message, mine, SendMessageOptions.DontRequireReceiver);
			mine.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
		}
	}
}
