// Stand-in for UnityEngine's Screen: a settable screen size (1920x1080 by default).
namespace UnityEngine
{
	public static class Screen
	{
		static Rect? _safeArea;

		public static int width { get; set; } = 1920;
		public static int height { get; set; } = 1080;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		// The whole screen unless a host or test sets a notch-free area.
		public static Rect safeArea
		{
			get { return _safeArea ?? new Rect(0f, 0f, width, height); }
			set { _safeArea = value; }
		}
	}
}
