// Stand-in for UnityEngine.EventSystems' EventSystem: the current selection and which pointers are pressed on UI.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		private readonly Dictionary<int, GameObject> pressedPointers = new Dictionary<int, GameObject>();

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}

		// True while the pointer with this id is pressed on a UI object (ExecuteEvents records the presses).
		public bool IsPointerOverGameObject(int pointerId)
		{
			return pressedPointers.TryGetValue(pointerId, out var target) && target != null;
		}

		internal void RecordPointer(int pointerId, GameObject target)
		{
			if (target == null)
			{
				pressedPointers.Remove(pointerId);
			}
			else
			{
				pressedPointers[pointerId] = target;
			}
		}

		private void OnEnable()
		{
			current = this;
		}

		private void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}
	}
}
