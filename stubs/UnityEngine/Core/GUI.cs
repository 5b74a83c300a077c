// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUILayoutUtility): draws nothing; OnGUI is never sent.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color { get; set; } = Color.white;

		public static void Label(Rect position, string text) { }
	}

	public static class GUILayout
	{
		public static void BeginVertical(string style) { }
		public static void EndVertical() { }
		public static void Label(string text) { }
	}

	public static class GUILayoutUtility
	{
		public static Rect GetRect(float width, float height) { return new Rect(0f, 0f, width, height); }
	}
}
