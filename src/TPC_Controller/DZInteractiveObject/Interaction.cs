/*
 * Base for every interaction between a master object and an optional submissive object. Start adds
 * the interaction to both objects, subscribes its add and remove handlers, then calls
 * VirtualStart. Break reverses the same steps and then calls VirtualBreak. Update is called only
 * from the master's InteractiveObject.Update, so the submissive side never drives it.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject {
	public abstract class Interaction {
		private InteractiveObject _masterObject;
		private InteractiveObject _submessiveObject;

		public Interaction(InteractiveObject masterObject, InteractiveObject submessiveObject) {
			_masterObject = masterObject;
			_submessiveObject = submessiveObject;
		}

		public InteractiveObject MasterObject { get { return _masterObject; } }
		public InteractiveObject SubmessiveObject { get { return _submessiveObject; } }

		/// <summary>
		/// Внимание! Всегда надо вызывать этот метод (напр. base.Start())
		/// для правильной подписки на события
		/// </summary>
		public void Start() {
			// Registration happens before VirtualStart, so subclass start code may call Break and
			// fully undo it.
			_masterObject.AddActiveInteraction(this);
			// The handler is subscribed after the add, so this interaction's own add never reaches
			// its OnAddInteractionOnMaster.
			_masterObject.OnAddActiveInteraction += OnAddInteractionOnMaster;
			_masterObject.OnRemoveActiveInteraction += OnRemoveInteractionOnMaster;
			if (_submessiveObject != null) {
				_submessiveObject.AddActiveInteraction(this);
				_submessiveObject.OnAddActiveInteraction += OnAddInteractionOnSubmessive;
				_submessiveObject.OnRemoveActiveInteraction += OnRemoveInteractionOnSubmessive;
			}
			VirtualStart();
		}
		protected virtual void VirtualStart() { }
		protected virtual void VirtualComplete() { }

		/// <summary>
		/// Нужно явно прервать действие, напр за ненадобностью
		/// </summary>
		public void Break() {
			// The master's remove event fires while the handler is still subscribed, so
			// OnRemoveInteractionOnMaster does receive this interaction's own removal.
			_masterObject.RemoveActiveInteraction(this);
			_masterObject.OnAddActiveInteraction -= OnAddInteractionOnMaster;
			_masterObject.OnRemoveActiveInteraction -= OnRemoveInteractionOnMaster;
			if (_submessiveObject != null) {
				_submessiveObject.RemoveActiveInteraction(this);
				_submessiveObject.OnAddActiveInteraction -= OnAddInteractionOnSubmessive;
				_submessiveObject.OnRemoveActiveInteraction -= OnRemoveInteractionOnSubmessive;
			}
			// VirtualBreak runs after deregistration, so subclass cleanup no longer sees this
			// interaction in either object's list.
			VirtualBreak();
		}
		protected virtual void VirtualBreak() { }

		public virtual void Update(float deltaTime) { }

		//**************************************
		// Обработчики добавления/удаления
		// активных взаимодействий в обоих объектах
		//**************************************
		protected virtual void OnAddInteractionOnMaster(Interaction intr) { }
		protected virtual void OnRemoveInteractionOnMaster(Interaction intr) { }
		protected virtual void OnAddInteractionOnSubmessive(Interaction intr) { }
		protected virtual void OnRemoveInteractionOnSubmessive(Interaction intr) { }
	}
}
