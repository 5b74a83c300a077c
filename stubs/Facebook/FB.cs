// Stand-in for the Facebook Unity SDK: initialises, but sign-in never succeeds (every login answers cancelled).
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public class AccessToken
	{
		public string TokenString { get; set; }
	}

	public interface ILoginResult
	{
		AccessToken AccessToken { get; }
		bool Cancelled { get; }
		string Error { get; }
	}

	public static class FB
	{
		class LoginResult : ILoginResult
		{
			public AccessToken AccessToken => null;
			public bool Cancelled => true;
			public string Error => "Facebook sign-in is not available";
		}

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => false;
		public static string ClientToken => null;
		// Test view: permissions asked for by each login attempt, in order.
		public static readonly List<List<string>> LoginRequests = new List<List<string>>();

		public static void Init(Action onInitComplete, Action<bool> onHideUnity = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void ActivateApp() { }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			LoginRequests.Add(new List<string>(permissions ?? new string[0]));
			callback?.Invoke(new LoginResult());
		}
	}
}
