// Stand-in for UnityEngine.Time: clocks advanced by EngineHost in fixed 0.02 s frames, so runs repeat exactly.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public const float FrameStep = 0.02f;
		internal static double timeD, unscaledD, fixedD, levelLoadD;
		static float dt, udt;
		static bool inFixed;
		static int frames;

		public static float time => inFixed ? (float)fixedD : (float)timeD;
		public static double timeAsDouble => inFixed ? fixedD : timeD;
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float unscaledTime => (float)unscaledD;
		public static float unscaledDeltaTime => inFixed ? fixedDeltaTime : udt;
		public static float fixedTime => (float)fixedD;
		public static float fixedUnscaledTime => (float)fixedD;
		public static float fixedDeltaTime { get; set; } = FrameStep;
		public static float fixedUnscaledDeltaTime => fixedDeltaTime;
		/// <summary>
		/// Unlike Unity, which smooths the delta over recent frames, this returns the current
		/// frame's delta unchanged.
		/// </summary>
		public static float smoothDeltaTime => dt;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// This is the sum of unscaled frame steps, not the wall-clock time since startup that
		/// Unity returns.
		/// </summary>
		public static float realtimeSinceStartup => (float)unscaledD;
		public static float timeSinceLevelLoad => (float)(timeD - levelLoadD);
		public static int frameCount => frames;
		public static bool inFixedTimeStep => inFixed;

		internal static void BeginFrame()
		{
			frames++;
			udt = FrameStep;
			dt = FrameStep * timeScale;
			unscaledD += udt;
			timeD += dt;
		}

		internal static bool TryFixedStep()
		{
			if (fixedDeltaTime <= 0f || fixedD + fixedDeltaTime > timeD + 1e-6) return false;
			fixedD += fixedDeltaTime;
			inFixed = true;
			return true;
		}

		internal static void EndFixedStep() { inFixed = false; }

		internal static void MarkLevelLoad() { levelLoadD = timeD; }

		internal static void ResetClock()
		{
			timeD = unscaledD = fixedD = levelLoadD = 0;
			dt = udt = 0f;
			frames = 0;
			inFixed = false;
			timeScale = 1f;
			fixedDeltaTime = FrameStep;
		}
	}
}
