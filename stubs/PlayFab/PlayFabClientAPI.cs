// Stand-in for PlayFabClientAPI: each call answers through its callbacks from what PlayFabStore keeps; at once, except logins, which answer on the loop's next pass as a network reply would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		class Failure : Exception
		{
			public readonly PlayFabErrorCode Code;
			public Failure(PlayFabErrorCode code, string message) : base(message) { Code = code; }
		}

		static void Call<TResult>(Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData, bool needsLogin, Func<TResult> answer)
			where TResult : PlayFabResultCommon
		{
			SynchronizationContext loop = SynchronizationContext.Current;
			if (!needsLogin && loop != null)
			{
				loop.Post(_ => Answer(resultCallback, errorCallback, customData, needsLogin, answer), null);
				return;
			}
			// Every call that needs login, and every call made while no SynchronizationContext is
			// set, runs its callback before the method returns; the SDK always answers later, once
			// the server replies.
			Answer(resultCallback, errorCallback, customData, needsLogin, answer);
		}

		static void Answer<TResult>(Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData, bool needsLogin, Func<TResult> answer)
			where TResult : PlayFabResultCommon
		{
			TResult result;
			try
			{
				if (PlayFabStore.Connection == PlayFabConnection.Silent)
				{
					return;
				}
				if (PlayFabStore.Connection == PlayFabConnection.Failing)
				{
					throw new Failure(PlayFabErrorCode.ServiceUnavailable, "Cannot connect to PlayFab");
				}
				if (needsLogin && !IsClientLoggedIn())
				{
					// The SDK throws a PlayFabException from the call itself when no player is
					// logged in; here the error callback receives NotAuthenticated instead.
					throw new Failure(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
				}
				result = answer();
				result.CustomData = customData;
			}
			catch (Failure f)
			{
				// Every error carries HTTP code 400 here, whereas the service sets the status code
				// according to the error.
				errorCallback?.Invoke(new PlayFabError { HttpCode = 400, Error = f.Code, ErrorMessage = f.Message, CustomData = customData });
				return;
			}
			resultCallback?.Invoke(result);
		}

		static StoredAccount Me => PlayFabStore.Find(PlayFabStore.CurrentPlayFabId);

		static StoredAccount Account(string playFabId)
		{
			var account = string.IsNullOrEmpty(playFabId) ? Me : PlayFabStore.Find(playFabId);
			return account ?? throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found");
		}

		// Finds the account under the login key, or creates it when asked to.
		static LoginResult Login(string kind, string id, bool? createAccount)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new Failure(PlayFabErrorCode.InvalidParams, kind + " is required");
			}
			var key = kind + ":" + id;
			var account = PlayFabStore.FindByLogin(key);
			bool created = account == null;
			if (created)
			{
				if (createAccount != true)
				{
					throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found");
				}
				account = PlayFabStore.Create(key);
				PlayFabStore.Save();
			}
			PlayFabStore.CurrentPlayFabId = account.PlayFabId;
			return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created };
		}

		public static bool IsClientLoggedIn() { return Me != null; }

		public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, false, () => Login("AndroidDevice", request.AndroidDeviceId, request.CreateAccount));
		}

		public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, false, () => Login("IOSDevice", request.DeviceId, request.CreateAccount));
		}

		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, false, () => Login("Custom", request.CustomId, request.CreateAccount));
		}

		public static void LoginWithGameCenter(LoginWithGameCenterRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, false, () => Login("GameCenter", request.PlayerId, request.CreateAccount));
		}

		// A Facebook login finds the account the access token was linked to (see LinkFacebookAccount).
		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, false, () =>
			{
				// The token string itself is the login key, so a fresh token for the same Facebook
				// user finds no account here; the service resolves the token to the user through
				// Facebook.
				var result = Login("Facebook", request.AccessToken, request.CreateAccount);
				Me.FacebookId = request.AccessToken;
				PlayFabStore.Save();
				return result;
			});
		}

		public static void LoginWithPlayFab(LoginWithPlayFabRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, false, () =>
			{
				var account = PlayFabStore.FindByLogin("Username:" + request.Username);
				if (account == null || account.Password != request.Password)
				{
					throw new Failure(PlayFabErrorCode.InvalidUsernameOrPassword, "Invalid username or password");
				}
				PlayFabStore.CurrentPlayFabId = account.PlayFabId;
				return new LoginResult { PlayFabId = account.PlayFabId };
			});
		}

		// Creates the account without changing who is logged in.
		public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			// The SDK's RegisterPlayFabUser also signs the new player in and returns a session
			// ticket; here CurrentPlayFabId keeps whoever was logged in before.
			Call(resultCallback, errorCallback, customData, false, () =>
			{
				if (string.IsNullOrEmpty(request.Username) || string.IsNullOrEmpty(request.Password))
				{
					throw new Failure(PlayFabErrorCode.InvalidParams, "Username and Password are required");
				}
				if (PlayFabStore.FindByLogin("Username:" + request.Username) != null)
				{
					throw new Failure(PlayFabErrorCode.UsernameNotAvailable, "Username not available");
				}
				var account = PlayFabStore.Create("Username:" + request.Username);
				account.Username = request.Username;
				account.Password = request.Password;
				account.DisplayName = request.DisplayName;
				PlayFabStore.Save();
				return new RegisterPlayFabUserResult { PlayFabId = account.PlayFabId, Username = account.Username };
			});
		}

		public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () =>
			{
				var a = Account(request.PlayFabId);
				return new GetAccountInfoResult
				{
					AccountInfo = new UserAccountInfo
					{
						PlayFabId = a.PlayFabId, Created = a.Created, Username = a.Username,
						TitleInfo = new UserTitleInfo { DisplayName = a.DisplayName, Created = a.Created },
						FacebookInfo = a.FacebookId == null ? null : new UserFacebookInfo { FacebookId = a.FacebookId }
					}
				};
			});
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () =>
			{
				// Any name is stored here, empty or null included; the service rejects display
				// names shorter than 3 or longer than 25 characters, and names already in use.
				Me.DisplayName = request.DisplayName;
				PlayFabStore.Save();
				return new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName };
			});
		}

		// Another player's data shows only its public records.
		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () =>
			{
				var a = Account(request.PlayFabId);
				bool own = a == Me;
				var result = new GetUserDataResult { Data = new Dictionary<string, UserDataRecord>(), DataVersion = a.DataVersion };
				if (request.IfChangedFromDataVersion.HasValue && a.DataVersion <= request.IfChangedFromDataVersion.Value)
				{
					return result;
				}
				foreach (var pair in a.Data)
				{
					if ((own || pair.Value.Permission == UserDataPermission.Public) && (request.Keys == null || request.Keys.Contains(pair.Key)))
					{
						result.Data[pair.Key] = new UserDataRecord { Value = pair.Value.Value, LastUpdated = pair.Value.LastUpdated, Permission = pair.Value.Permission };
					}
				}
				return result;
			});
		}

		// A null value removes its key, as KeysToRemove does; each call makes a new data version.
		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () =>
			{
				var a = Me;
				foreach (var pair in request.Data ?? new Dictionary<string, string>())
				{
					if (pair.Value == null)
					{
						a.Data.Remove(pair.Key);
					}
					else
					{
						a.Data[pair.Key] = new StoredRecord { Value = pair.Value, LastUpdated = DateTime.UtcNow, Permission = request.Permission ?? UserDataPermission.Private };
					}
				}
				foreach (var key in request.KeysToRemove ?? new List<string>())
				{
					a.Data.Remove(key);
				}
				a.DataVersion++;
				PlayFabStore.Save();
				return new UpdateUserDataResult { DataVersion = a.DataVersion };
			});
		}

		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () => new GetTitleDataResult
			{
				Data = PlayFabStore.TitleData.Where(p => request.Keys == null || request.Keys.Contains(p.Key)).ToDictionary(p => p.Key, p => p.Value)
			});
		}

		public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () => new GetPlayerStatisticsResult
			{
				Statistics = Me.Statistics.Where(p => request.StatisticNames == null || request.StatisticNames.Contains(p.Key))
					.Select(p => new StatisticValue { StatisticName = p.Key, Value = p.Value }).ToList()
			});
		}

		public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () =>
			{
				foreach (var update in request.Statistics ?? new List<StatisticUpdate>())
				{
					Me.Statistics[update.StatisticName] = update.Value;
				}
				PlayFabStore.Save();
				return new UpdatePlayerStatisticsResult();
			});
		}

		public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () => new GetTimeResult { Time = DateTime.UtcNow });
		}

		// Every account holding the statistic, highest value first (ties by age of account); positions count from 0.
		static List<PlayerLeaderboardEntry> Board(string statisticName)
		{
			int position = 0;
			return PlayFabStore.Accounts.Values.Where(a => a.Statistics.ContainsKey(statisticName ?? string.Empty))
				.OrderByDescending(a => a.Statistics[statisticName]).ThenBy(a => a.PlayFabId, StringComparer.Ordinal)
				.Select(a => new PlayerLeaderboardEntry { PlayFabId = a.PlayFabId, DisplayName = a.DisplayName, StatValue = a.Statistics[statisticName], Position = position++ })
				.ToList();
		}

		public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			// Without MaxResultsCount this takes 100 entries, whereas the service defaults to 10.
			Call(resultCallback, errorCallback, customData, true, () => new GetLeaderboardResult
			{
				Leaderboard = Board(request.StatisticName).Skip(request.StartPosition).Take(request.MaxResultsCount ?? 100).ToList()
			});
		}

		// The window of entries centred on the player; empty when the player has no value for the statistic.
		public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () =>
			{
				var id = Account(request.PlayFabId).PlayFabId;
				var board = Board(request.StatisticName);
				int index = board.FindIndex(e => e.PlayFabId == id), count = request.MaxResultsCount ?? 10;
				var result = new GetLeaderboardAroundPlayerResult { Leaderboard = new List<PlayerLeaderboardEntry>() };
				if (index >= 0)
				{
					int start = Math.Max(0, Math.Min(index - (count - 1) / 2, board.Count - count));
					result.Leaderboard = board.Skip(start).Take(count).ToList();
				}
				return result;
			});
		}

		// Every call is recorded in the player's events; GetRandomPvPPlayer answers with another player who published a "PvPPlayer" fighter;
		// InitPvPStatistic gives the caller the PvP statistics it lacks (rating at the game's floor of 1000, victories and fails at 0);
		// OnPvPVictory/OnPvPFail count a victory for the winner and a fail for the loser, caller or opponent (enemieId); OnPvPEscape
		// counts a victory for the opponent the caller ran from, and nothing for the caller, whose escapes the game keeps on its own.
		// No function changes a rating.
		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () =>
			{
				Record("CloudScript." + request.FunctionName, request.FunctionParameter);
				var result = new ExecuteCloudScriptResult { FunctionName = request.FunctionName };
				if (request.FunctionName == "GetRandomPvPPlayer")
				{
					var others = PlayFabStore.Accounts.Values.Where(a => a != Me && a.Data.TryGetValue("PvPPlayer", out var r) && r.Permission == UserDataPermission.Public).ToList();
					if (others.Count > 0)
					{
						var other = others[UnityEngine.Random.Range(0, others.Count)];
						var entry = Board("PvPRaiting").Find(e => e.PlayFabId == other.PlayFabId)
							?? new PlayerLeaderboardEntry { PlayFabId = other.PlayFabId, DisplayName = other.DisplayName };
						result.FunctionResult = new Json.JsonObject { { "messageValue", JsonConvert.SerializeObject(entry) } };
					}
				}
				else if (request.FunctionName == "InitPvPStatistic")
				{
					foreach (var name in new[] { "PvPRaiting", "PvPVictories", "PvPFails" })
					{
						if (!Me.Statistics.ContainsKey(name))
						{
							Me.Statistics[name] = name == "PvPRaiting" ? 1000 : 0;
						}
					}
					PlayFabStore.Save();
				}
				else if (request.FunctionName == "OnPvPVictory" || request.FunctionName == "OnPvPFail" || request.FunctionName == "OnPvPEscape")
				{
					var enemy = PlayFabStore.Find(Newtonsoft.Json.Linq.JObject.FromObject(request.FunctionParameter)["enemieId"]?.ToString());
					AddTo(request.FunctionName == "OnPvPVictory" ? Me : enemy, "PvPVictories");
					AddTo(request.FunctionName == "OnPvPVictory" ? enemy : request.FunctionName == "OnPvPFail" ? Me : null, "PvPFails");
					PlayFabStore.Save();
				}
				return result;
			});
		}

		static void AddTo(StoredAccount account, string statisticName)
		{
			if (account != null)
			{
				account.Statistics[statisticName] = (account.Statistics.TryGetValue(statisticName, out var value) ? value : 0) + 1;
			}
		}

		public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () => new WriteEventResponse { EventId = Record(request.EventName, request.Body).ToString() });
		}

		static int Record(string name, object body)
		{
			Me.Events.Add(new StoredEvent { Name = name, Body = body == null ? null : JsonConvert.SerializeObject(body), Time = DateTime.UtcNow });
			PlayFabStore.Save();
			return Me.Events.Count;
		}

		public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () => new GetFriendsListResult
			{
				Friends = Me.Friends.Select(PlayFabStore.Find).Where(f => f != null).Select(f => new FriendInfo
				{
					FriendPlayFabId = f.PlayFabId, TitleDisplayName = f.DisplayName,
					FacebookInfo = f.FacebookId == null ? null : new UserFacebookInfo { FacebookId = f.FacebookId }
				}).ToList()
			});
		}

		public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () =>
			{
				var friend = PlayFabStore.Find(request.FriendPlayFabId) ?? throw new Failure(PlayFabErrorCode.AccountNotFound, "User not found");
				if (friend == Me || Me.Friends.Contains(friend.PlayFabId))
				{
					throw new Failure(PlayFabErrorCode.UsersAlreadyFriends, "Users are already friends");
				}
				Me.Friends.Add(friend.PlayFabId);
				PlayFabStore.Save();
				return new AddFriendResult { Created = true };
			});
		}

		// The access token stands for the Facebook identity: linking stores it as the account's Facebook id.
		public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
		{
			Call(resultCallback, errorCallback, customData, true, () =>
			{
				if (string.IsNullOrEmpty(request.AccessToken))
				{
					throw new Failure(PlayFabErrorCode.InvalidParams, "AccessToken is required");
				}
				// As in LoginWithFacebook, the raw token stands for the identity; the service
				// checks the token with Facebook and stores the user's Facebook id rather than the
				// token.
				var key = "Facebook:" + request.AccessToken;
				var owner = PlayFabStore.FindByLogin(key);
				if (owner != null && owner != Me && request.ForceLink != true)
				{
					throw new Failure(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This Facebook account is linked to another player");
				}
				PlayFabStore.Link(key, Me);
				Me.FacebookId = request.AccessToken;
				PlayFabStore.Save();
				return new LinkFacebookAccountResult();
			});
		}
	}
}
