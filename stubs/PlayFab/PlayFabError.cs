// Stand-in for PlayFab's error, settings and JSON object types, and the PlayFabSharedSettings asset.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace PlayFab
{
	public enum PlayFabErrorCode
	{
		Unknown, ServiceUnavailable, NotAuthenticated, InvalidParams, AccountNotFound, InvalidUsernameOrPassword,
		UsernameNotAvailable, UsersAlreadyFriends, LinkedAccountAlreadyClaimed
	}

	public class PlayFabError
	{
		public int HttpCode;
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public Dictionary<string, List<string>> ErrorDetails = new Dictionary<string, List<string>>();
		public object CustomData;

		public string GenerateErrorReport()
		{
			var sb = new StringBuilder(ErrorMessage);
			foreach (var pair in ErrorDetails)
			{
				sb.Append("\n").Append(pair.Key).Append(": ").Append(string.Join(", ", pair.Value));
			}
			return sb.ToString();
		}
	}

	public static class PlayFabSettings
	{
		public static string TitleId = string.Empty;
	}
}

namespace PlayFab.Json
{
	public class JsonObject : Dictionary<string, object>
	{
	}
}

// Stand-in for the PlayFab settings asset the game finds under Resources.
public class PlayFabSharedSettings : ScriptableObject
{
}
