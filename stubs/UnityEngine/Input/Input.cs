// Stand-in for UnityEngine's Input: reads a state that the host or a test sets; Down/Up edges last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>(), _keysDown = new HashSet<KeyCode>(), _keysUp = new HashSet<KeyCode>();
		static readonly HashSet<int> _buttons = new HashSet<int>(), _buttonsDown = new HashSet<int>(), _buttonsUp = new HashSet<int>();
		static Touch[] _touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }

		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }
		public static bool GetMouseButton(int button) { return _buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return _buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return _buttonsUp.Contains(button); }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }

		// Host/test API: press or release a key.
		public static void SetKey(KeyCode key, bool pressed)
		{
			Press(_keys, _keysDown, _keysUp, key, pressed);
		}

		// Host/test API: press or release a mouse button (0 left, 1 right, 2 middle).
		public static void SetMouseButton(int button, bool pressed)
		{
			Press(_buttons, _buttonsDown, _buttonsUp, button, pressed);
		}

		// Host/test API: the pointer's position in screen pixels.
		public static void SetMousePosition(Vector3 position)
		{
			mousePosition = position;
		}

		// Host/test API: the fingers now on the screen.
		public static void SetTouches(params Touch[] touches)
		{
			_touches = (Touch[])(touches ?? new Touch[0]).Clone();
		}

		static void Press<T>(HashSet<T> held, HashSet<T> down, HashSet<T> up, T item, bool pressed)
		{
			if (pressed && held.Add(item))
				down.Add(item);
			else if (!pressed && held.Remove(item))
				up.Add(item);
		}

		// Called by the player loop at the end of each frame: edges end, began/moved touches
		// become stationary and ended ones lift.
		public static void EndFrame()
		{
			_keysDown.Clear();
			_keysUp.Clear();
			_buttonsDown.Clear();
			_buttonsUp.Clear();
			var kept = new List<Touch>();
			foreach (Touch t in _touches)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					continue;
				Touch s = t;
				s.phase = TouchPhase.Stationary;
				s.deltaPosition = Vector2.zero;
				kept.Add(s);
			}
			_touches = kept.ToArray();
		}

		// Tests: forget every key, button and touch.
		public static void ResetInputAxes()
		{
			_keys.Clear();
			_buttons.Clear();
			_touches = new Touch[0];
			EndFrame();
		}
	}
}
