// Stand-in for the PlayFab title's server: accounts, user data, statistics, friends and events kept in <persistentDataPath>/playfab-store.json.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	// Online answers every call; Failing answers every call with a connection error; Silent never answers.
	public enum PlayFabConnection { Online, Failing, Silent }

	public class StoredRecord
	{
		public string Value;
		public DateTime LastUpdated;
		public UserDataPermission Permission;
	}

	public class StoredEvent
	{
		public string Name;
		public string Body;
		public DateTime Time;
	}

	public class StoredAccount
	{
		public string PlayFabId;
		public DateTime Created;
		public string DisplayName;
		public string Username;
		public string Password;
		public string FacebookId;
		public uint DataVersion;
		public Dictionary<string, StoredRecord> Data = new Dictionary<string, StoredRecord>();
		public Dictionary<string, int> Statistics = new Dictionary<string, int>();
		public List<string> Friends = new List<string>();
		public List<StoredEvent> Events = new List<StoredEvent>();
	}

	public static class PlayFabStore
	{
		public const string FileName = "playfab-store.json";
		// Title data comes from <Resources.Root>/PlayFabTitleData.json: one JSON object of string keys and values (e.g. {"AppVersion": "1.0"}).
		public static string TitleDataPath => Path.Combine(Resources.Root, "PlayFabTitleData.json");

		class StoreData
		{
			public int LastId;
			public Dictionary<string, string> Logins = new Dictionary<string, string>();
			public Dictionary<string, StoredAccount> Accounts = new Dictionary<string, StoredAccount>();
		}

		static StoreData data;
		static string loadedFrom;
		static Dictionary<string, string> titleData;

		public static PlayFabConnection Connection = PlayFabConnection.Online;
		public static string CurrentPlayFabId { get; internal set; }
		public static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

		static StoreData Data
		{
			get
			{
				if (data == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					// Accounts live in this local JSON file and not on a server as in PlayFab;
					// when persistentDataPath changes, the file at the new path is read in and the
					// signed-in session is dropped.
					data = File.Exists(loadedFrom) ? JsonConvert.DeserializeObject<StoreData>(File.ReadAllText(loadedFrom)) : new StoreData();
					CurrentPlayFabId = null;
				}
				return data;
			}
		}

		public static IReadOnlyDictionary<string, StoredAccount> Accounts => Data.Accounts;

		public static Dictionary<string, string> TitleData
		{
			get
			{
				if (titleData == null)
				{
					titleData = File.Exists(TitleDataPath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(TitleDataPath))
						: new Dictionary<string, string>();
				}
				return titleData;
			}
		}

		// Forgets what is in memory and the session, as a new start of the program does (tests).
		public static void Reload()
		{
			data = null;
			titleData = null;
			CurrentPlayFabId = null;
			Connection = PlayFabConnection.Online;
		}

		internal static void Save()
		{
			var store = Data;
			File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(store, Formatting.Indented));
		}

		internal static StoredAccount Find(string playFabId)
		{
			return playFabId != null && Data.Accounts.TryGetValue(playFabId, out var account) ? account : null;
		}

		internal static StoredAccount FindByLogin(string loginKey)
		{
			return Data.Logins.TryGetValue(loginKey, out var id) ? Find(id) : null;
		}

		internal static void Link(string loginKey, StoredAccount account)
		{
			Data.Logins[loginKey] = account.PlayFabId;
		}

		internal static StoredAccount Create(string loginKey)
		{
			var account = new StoredAccount { PlayFabId = (++Data.LastId).ToString("X16"), Created = DateTime.UtcNow };
			data.Accounts[account.PlayFabId] = account;
			if (loginKey != null)
			{
				data.Logins[loginKey] = account.PlayFabId;
			}
			return account;
		}
	}
}
