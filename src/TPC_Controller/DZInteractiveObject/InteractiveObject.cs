/*
 * Base game entity tied to a Transform. The constructor stores it in a static Transform map used
 * by Get and GetAll, and raises the created event, through which Initializer adds it to the list
 * of updated objects. Each object holds its active interactions, and adding or removing one raises
 * events that interactions subscribe to. Update, run every fixed step, applies fall protection
 * first and then updates the interactions this object masters. Destroy reverses the registration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace TPC_Controller.DZInteractiveObject {
	public abstract class InteractiveObject {
		public static System.Action<InteractiveObject> OnInteractiveObjectCreated;
		public static System.Action<InteractiveObject> OnInteractiveObjectDestroyed;

		private Transform _transform;
		private Rigidbody _rigidbody;

		//**************************************************************
		// Активные взаимодействия, в которых участвует данный объект
		//**************************************************************
		public System.Action<Interaction> OnAddActiveInteraction;
		public System.Action<Interaction> OnRemoveActiveInteraction;
		private List<Interaction> _activeInteractions = new List<Interaction>();
		//**************************************************************
		private const float _checkInterval = 1f;
		private float _nextCheckingTime;
		private enum NavMeshInit { needInit, complited, failed };
		private NavMeshInit _stateNavMeshInit;
		private Vector3 _prevPosition = Vector3.zero;

		/// <summary>
		/// Holds one entry per Transform. Dictionary.Add throws if a second object is constructed
		/// for a Transform already registered.
		/// </summary>
		private static Dictionary<Transform, InteractiveObject> _allIntrObjs = new Dictionary<Transform, InteractiveObject>();

		public InteractiveObject(Transform transform) {
			_transform = transform;
			// With a null transform the object is neither announced nor mapped, so it is never
			// updated.
			if (_transform == null)
				return;
			_rigidbody = _transform.GetComponent<Rigidbody>();
			// Init runs before the event is raised, so Initializer's handler is already subscribed
			// for the very first object.
			Initializer.Init();
			if (OnInteractiveObjectCreated != null)
				OnInteractiveObjectCreated(this);
			_allIntrObjs.Add(_transform, this);
		}

		public static InteractiveObject Get(Transform t) {
			InteractiveObject intr;
			if (_allIntrObjs.TryGetValue(t, out intr))
				return intr;
			return null;
		}

		public static InteractiveObject[] GetAll() {
			InteractiveObject[] arr = new InteractiveObject[_allIntrObjs.Values.Count];
			_allIntrObjs.Values.CopyTo(arr, 0);
			return arr;
		}

		//*******************************
		// СВОЙСТВА
		//*******************************
		public Transform ObjTransform { get { return _transform; } }

		// Центр объекта, напр. для точки, в которую целится ИИ (для Human - выше Pivot на пояс)
		public virtual Vector3 GetVisiblePos() { return _transform.position; }

		// Радиус, определяющий визуальный размер объекта
		public virtual float GetVisibleRadius() { return 0.5f; }

		/// <summary>
		/// Список всех активных взаимодействий
		/// </summary>
		public Interaction[] ActiveInteractions { get { return _activeInteractions.ToArray(); } }

		//*******************************
		// ОБЩИЕ ПУБЛИЧНЫЕ ФУНКЦИИ
		//*******************************
		public virtual void AddActiveInteraction(Interaction interaction) {
			_activeInteractions.Add(interaction);
			if (OnAddActiveInteraction != null)
				OnAddActiveInteraction(interaction);
		}

		public virtual void RemoveActiveInteraction(Interaction interaction) {
			_activeInteractions.Remove(interaction);
			if (OnRemoveActiveInteraction != null)
				OnRemoveActiveInteraction(interaction);
		}

		public virtual List<Interaction> GetPosibleInteractions(InteractiveObject interactiveObject) { return new List<Interaction>(); }

		public virtual void Update(float deltaTime) {
			ProtectFallingAndJam(deltaTime);
			for(int i=0;i<_activeInteractions.Count;i++)
				if (_activeInteractions[i].MasterObject == this)
					_activeInteractions[i].Update(deltaTime);
		}

		public virtual void Destroy() {
			if (_transform == null)
				return;
			if (OnInteractiveObjectDestroyed != null)
				OnInteractiveObjectDestroyed(this);
			// Removal from the update list happens through the destroyed event above.
			_allIntrObjs.Remove(_transform);
		}

		//*******************************
		// ОБЩИЕ ПРИВАТНЫЕ ФУНКЦИИ
		//*******************************
		private void ProtectFallingAndJam(float deltaTime) {
			// Only objects with a non-kinematic rigidbody are protected.
			if (_rigidbody == null || _rigidbody.isKinematic)
				return;
			// The NavMesh is sampled once, within 1000 units and area mask 1. If nothing is found,
			// protection stays off for good.
			if (_stateNavMeshInit == NavMeshInit.needInit) {
				NavMeshHit hit;
				if (NavMesh.SamplePosition(ObjTransform.position, out hit, 1000f, 1))
					_stateNavMeshInit = NavMeshInit.complited;
				else
					_stateNavMeshInit = NavMeshInit.failed;
			}
			if (Time.time < _nextCheckingTime || _stateNavMeshInit == NavMeshInit.failed)
				return;
			_nextCheckingTime = Time.time + _checkInterval;
			// The first check only records the position and delays the next check by up to one
			// extra second, which spreads checks across objects.
			if (_prevPosition == Vector3.zero) {
				_prevPosition = ObjTransform.position;
				_nextCheckingTime += Random.value; // случайный сдвиг во времени провериок
				return;
			}
			ResetPosition();
			_prevPosition = ObjTransform.position;
		}

		// Возвращаем на NavMesh, если упали или начали проваливаться куда-то ниже земли
		private void ResetPosition() {
			NavMeshHit hit;
			if (NavMesh.SamplePosition(ObjTransform.position, out hit, 1000f, 1)) {
				// The object stays put while it is no more than 1 unit below the nearest NavMesh
				// point. Otherwise it is lifted to 1 unit above that point and stopped; for
				// example, NavMesh y 0 and object y -1.5 end at y 1.
				if (ObjTransform.position.y > hit.position.y - 1f)
					return;
				ObjTransform.position = hit.position + Vector3.up;
				_rigidbody.velocity = Vector3.zero;
				_rigidbody.angularVelocity = Vector3.zero;
			}
		}
	}

	public class InteractiveObjectUpdater : MonoBehaviour {
		private void FixedUpdate() {
			// List enumeration throws if the list changes, so objects must not be created or
			// destroyed from inside an update in this loop.
			foreach (InteractiveObject intrObj in Initializer._allObjects)
				intrObj.Update(Time.fixedDeltaTime);
		}
	}
}
