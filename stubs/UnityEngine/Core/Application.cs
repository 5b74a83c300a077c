// Stand-in for UnityEngine.Application: a real persistent data folder, version, platform, network state and Quit for the host.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
		Hugarian = Hungarian
	}

	public static class Application
	{
		static string persistentPath;

		public static readonly List<string> OpenedUrls = new List<string>();

		public static string persistentDataPath
		{
			get
			{
				if (persistentPath == null)
				{
					string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
					string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					persistentPath = !string.IsNullOrEmpty(env) ? env
						: !string.IsNullOrEmpty(home) ? Path.Combine(home, ".local", "share", productName)
						: Path.Combine(AppContext.BaseDirectory, "PersistentData");
					Directory.CreateDirectory(persistentPath);
				}
				return persistentPath;
			}
		}

		public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
		/// <summary>
		/// The setters have no counterpart in Unity, where version, productName, platform,
		/// internetReachability and systemLanguage are read-only.
		/// </summary>
		public static string version { get; set; } = "1.0";
		public static string productName { get; set; } = "Game";
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		/// <summary>
		/// Nothing is opened: unlike Unity, which hands the URL to the system, the stub only
		/// appends it to OpenedUrls.
		/// </summary>
		public static void OpenURL(string url) { OpenedUrls.Add(url); }

		public static void Quit() { EngineHost.RequestQuit(); }

		/// <summary>
		/// exitCode is ignored here, unlike Unity, where the player process exits with that code.
		/// </summary>
		public static void Quit(int exitCode) { Quit(); }

		// Points persistentDataPath elsewhere (tests); null goes back to the environment variable or the default.
		public static void SetPersistentDataPath(string path)
		{
			persistentPath = null;
			if (path != null)
			{
				Directory.CreateDirectory(path);
				persistentPath = path;
			}
		}
	}
}
