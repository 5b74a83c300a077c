// Stand-in for UnityEngine's QualitySettings: keeps the chosen quality level.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int _level;

		public static int GetQualityLevel()
		{
			return _level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			_level = index;
		}
	}
}
