// Stand-in for UnityEngine.EventSystems' ExecuteEvents: sends an event to the handlers on a GameObject or up its hierarchy.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, d) => h.OnPointerDown((PointerEventData)d);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, d) => h.OnPointerUp((PointerEventData)d);
		public static readonly EventFunction<IPointerExitHandler> pointerExitHandler = (h, d) => h.OnPointerExit((PointerEventData)d);
		public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
		public static readonly EventFunction<IDragHandler> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
		public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);

		// Calls functor on every enabled handler of type T on target; true if there was one.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null)
			{
				return false;
			}

			RecordPress(target, eventData, functor);
			var handlers = GetHandlers<T>(target);
			foreach (var handler in handlers)
			{
				// A handler that throws stops this loop and the exception reaches the caller,
				// whereas Unity logs it and goes on to the next handler.
				functor(handler, eventData);
			}

			return handlers.Count > 0;
		}

		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			var handler = GetEventHandler<T>(root);
			Execute(handler, eventData, callbackFunction);
			return handler;
		}

		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (var t = root != null ? root.transform : null; t != null; t = t.parent)
			{
				if (GetHandlers<T>(t.gameObject).Count > 0)
				{
					return t.gameObject;
				}
			}

			return null;
		}

		private static List<T> GetHandlers<T>(GameObject target) where T : IEventSystemHandler
		{
			var handlers = new List<T>();
			if (!target.activeInHierarchy)
			{
				return handlers;
			}

			foreach (var component in target.GetComponents<Component>())
			{
				if (component is T handler && (!(component is Behaviour behaviour) || behaviour.enabled))
				{
					handlers.Add(handler);
				}
			}

			return handlers;
		}

		// A press and release through here tell the EventSystem which pointers are on UI.
		private static void RecordPress<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
		{
			if (!(eventData is PointerEventData pointer) || EventSystem.current == null)
			{
				return;
			}

			if ((object)functor == pointerDownHandler)
			{
				EventSystem.current.RecordPointer(pointer.pointerId, target);
			}
			else if ((object)functor == pointerUpHandler)
			{
				EventSystem.current.RecordPointer(pointer.pointerId, null);
			}
		}
	}
}
