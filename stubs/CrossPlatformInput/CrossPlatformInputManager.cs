// Stand-in for Standard Assets' CrossPlatformInputManager: a registry of virtual axes and buttons that the game, the host or a test sets.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
		static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

		public static bool AxisExists(string name) { return axes.ContainsKey(name); }
		public static VirtualAxis VirtualAxisReference(string name) { return axes.TryGetValue(name, out var a) ? a : null; }
		/// <summary>
		/// A second axis under the same name replaces the first here; the Standard Assets manager
		/// logs an error and keeps the first one.
		/// </summary>
		public static void RegisterVirtualAxis(VirtualAxis axis) { axes[axis.name] = axis; }
		public static void UnRegisterVirtualAxis(string name) { axes.Remove(name); }

		public static float GetAxis(string name) { return axes.TryGetValue(name, out var a) ? a.GetValue : 0f; }

		public static void SetAxis(string name, float value)
		{
			if (!axes.TryGetValue(name, out var a))
			{
				RegisterVirtualAxis(a = new VirtualAxis(name));
			}
			a.Update(value);
		}

		static VirtualButton Button(string name)
		{
			if (!buttons.TryGetValue(name, out var b))
			{
				buttons[name] = b = new VirtualButton(name);
			}
			return b;
		}

		public static bool GetButton(string name) { return buttons.TryGetValue(name, out var b) && b.GetButton; }
		public static bool GetButtonDown(string name) { return buttons.TryGetValue(name, out var b) && b.GetButtonDown; }
		public static bool GetButtonUp(string name) { return buttons.TryGetValue(name, out var b) && b.GetButtonUp; }
		public static void SetButtonDown(string name) { Button(name).Pressed(); }
		public static void SetButtonUp(string name) { Button(name).Released(); }

		// Forgets every axis and button (tests).
		public static void Clear()
		{
			axes.Clear();
			buttons.Clear();
		}

		public class VirtualAxis
		{
			public string name { get; }
			public float GetValue { get; private set; }

			public VirtualAxis(string name) { this.name = name; }
			public void Update(float value) { GetValue = value; }
			public void Remove() { UnRegisterVirtualAxis(name); }
		}

		// Down and up read true during the frame after the one in which they were set.
		public class VirtualButton
		{
			public string name { get; }
			public bool GetButton { get; private set; }
			int downFrame = -5, upFrame = -5;

			public VirtualButton(string name) { this.name = name; }

			public void Pressed()
			{
				if (!GetButton)
				{
					GetButton = true;
					downFrame = Time.frameCount;
				}
			}

			public void Released()
			{
				if (GetButton)
				{
					GetButton = false;
					upFrame = Time.frameCount;
				}
			}

			public bool GetButtonDown => Time.frameCount - downFrame == 1;
			public bool GetButtonUp => Time.frameCount - upFrame == 1;
		}
	}
}
