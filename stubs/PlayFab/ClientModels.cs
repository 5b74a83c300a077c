// Stand-in for PlayFab.ClientModels: the request and result models of the client calls the game makes (public fields, as JsonUtility reads them).
using System;
using System.Collections.Generic;

namespace PlayFab.SharedModels
{
	public class PlayFabResultCommon
	{
		/// <summary>
		/// The SDK's result base also holds the Request it answers; here there is only CustomData.
		/// </summary>
		public object CustomData;
	}
}

namespace PlayFab.ClientModels
{
	using PlayFab.SharedModels;

	public enum UserDataPermission { Private, Public }

	[Serializable] public class LoginWithAndroidDeviceIDRequest { public string AndroidDeviceId; public bool? CreateAccount; }
	[Serializable] public class LoginWithIOSDeviceIDRequest { public string DeviceId; public bool? CreateAccount; }
	[Serializable] public class LoginWithCustomIDRequest { public string CustomId; public bool? CreateAccount; }
	[Serializable] public class LoginWithGameCenterRequest { public string PlayerId; public bool? CreateAccount; }
	[Serializable] public class LoginWithFacebookRequest { public string AccessToken; public bool? CreateAccount; public string TitleId; }
	[Serializable] public class LoginWithPlayFabRequest { public string Username; public string Password; public string TitleId; }
	/// <summary>
	/// The SDK's LoginResult also carries the session ticket, entity token and requested payload,
	/// none of which this model has.
	/// </summary>
	[Serializable] public class LoginResult : PlayFabResultCommon { public string PlayFabId; public bool NewlyCreated; }

	[Serializable] public class RegisterPlayFabUserRequest { public string Username; public string DisplayName; public string Password; public string TitleId; }
	[Serializable] public class RegisterPlayFabUserResult : PlayFabResultCommon { public string PlayFabId; public string Username; }

	[Serializable] public class GetAccountInfoRequest { public string PlayFabId; }
	[Serializable] public class GetAccountInfoResult : PlayFabResultCommon { public UserAccountInfo AccountInfo; }
	[Serializable] public class UserAccountInfo { public string PlayFabId; public DateTime Created; public string Username; public UserTitleInfo TitleInfo; public UserFacebookInfo FacebookInfo; }
	[Serializable] public class UserTitleInfo { public string DisplayName; public DateTime Created; }
	[Serializable] public class UserFacebookInfo { public string FacebookId; }

	[Serializable] public class UpdateUserTitleDisplayNameRequest { public string DisplayName; }
	[Serializable] public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { public string DisplayName; }

	[Serializable] public class GetUserDataRequest { public List<string> Keys; public string PlayFabId; public uint? IfChangedFromDataVersion; }
	[Serializable] public class GetUserDataResult : PlayFabResultCommon { public Dictionary<string, UserDataRecord> Data; public uint DataVersion; }
	[Serializable] public class UserDataRecord { public string Value; public DateTime LastUpdated; public UserDataPermission? Permission; }
	[Serializable] public class UpdateUserDataRequest { public Dictionary<string, string> Data; public List<string> KeysToRemove; public UserDataPermission? Permission; }
	[Serializable] public class UpdateUserDataResult : PlayFabResultCommon { public uint DataVersion; }

	[Serializable] public class GetTitleDataRequest { public List<string> Keys; }
	[Serializable] public class GetTitleDataResult : PlayFabResultCommon { public Dictionary<string, string> Data; }

	[Serializable] public class GetPlayerStatisticsRequest { public List<string> StatisticNames; }
	[Serializable] public class GetPlayerStatisticsResult : PlayFabResultCommon { public List<StatisticValue> Statistics; }
	/// <summary>
	/// Both this and StatisticUpdate lack the Version field that the SDK's statistic models carry.
	/// </summary>
	[Serializable] public class StatisticValue { public string StatisticName; public int Value; }
	[Serializable] public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
	[Serializable] public class UpdatePlayerStatisticsResult : PlayFabResultCommon { }
	[Serializable] public class StatisticUpdate { public string StatisticName; public int Value; }

	[Serializable] public class GetTimeRequest { }
	[Serializable] public class GetTimeResult : PlayFabResultCommon { public DateTime Time; }

	[Serializable] public class GetLeaderboardRequest { public string StatisticName; public int StartPosition; public int? MaxResultsCount; }
	[Serializable] public class GetLeaderboardResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard; }
	[Serializable] public class GetLeaderboardAroundPlayerRequest { public string PlayFabId; public string StatisticName; public int? MaxResultsCount; }
	[Serializable] public class GetLeaderboardAroundPlayerResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard; }
	[Serializable] public class PlayerLeaderboardEntry { public string PlayFabId; public string DisplayName; public int Position; public int StatValue; }

	[Serializable] public class ExecuteCloudScriptRequest { public string FunctionName; public object FunctionParameter; }
	/// <summary>
	/// The SDK's result also holds the script's Error, Logs and timing, which this model lacks.
	/// </summary>
	[Serializable] public class ExecuteCloudScriptResult : PlayFabResultCommon { public string FunctionName; public object FunctionResult; }

	[Serializable] public class GetFriendsListRequest { }
	[Serializable] public class GetFriendsListResult : PlayFabResultCommon { public List<FriendInfo> Friends; }
	[Serializable] public class FriendInfo { public string FriendPlayFabId; public string TitleDisplayName; public UserFacebookInfo FacebookInfo; }
	/// <summary>
	/// Only FriendPlayFabId here; the SDK's request can also name the friend by username, email or
	/// title display name.
	/// </summary>
	[Serializable] public class AddFriendRequest { public string FriendPlayFabId; }
	[Serializable] public class AddFriendResult : PlayFabResultCommon { public bool Created; }
	[Serializable] public class LinkFacebookAccountRequest { public string AccessToken; public bool? ForceLink; }
	[Serializable] public class LinkFacebookAccountResult : PlayFabResultCommon { }

	[Serializable] public class WriteClientPlayerEventRequest { public string EventName; public Dictionary<string, object> Body; }
	[Serializable] public class WriteEventResponse : PlayFabResultCommon { public string EventId; }

	[Serializable] public class GetCatalogItemsResult : PlayFabResultCommon { public List<CatalogItem> Catalog; }
	[Serializable] public class CatalogItem { public string ItemId; public string DisplayName; public string Description; }
}
