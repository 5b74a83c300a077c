// Stand-in for UnityEngine.EventSystems' BaseEventData and PointerEventData: plain holders of an event's values.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}

		public EventSystem eventSystem { get; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
	}
}
