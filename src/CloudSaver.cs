/*
 * Logs a player into PlayFab with one of several identity types, then loads and saves that
 * player's cloud data through an ICloudSaverAdapter that supplies and receives the key/value
 * pairs. One shared instance holds the connection state, the last login result and the cached
 * display name, and the static wrappers forward to it. InitializeAndConnect must run first so the
 * adapter and the promise timer exist. Update must then be called every frame, because the login
 * timeout only advances through it. Reading IsConnectedToPlayfab doubles as a throttled reconnect,
 * and saves are throttled, filtered by per-field hashes kept in PlayerPrefs, and sent in batches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PlayFab;
using PlayFab.ClientModels;
using Facebook.Unity;
using RSG;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

public class CloudSaver
{
	public static readonly CloudSaver Instance = new CloudSaver();
	/// <summary>
	/// PlayerPrefs key that receives the server's latest user data version after each successful
	/// load, save or reset.
	/// </summary>
	private const string _prefsDataVersionKey = "PlayFabDataVersion";

	static CloudSaver()
	{
		// Minimum number of unscaled seconds between two saves, 2 by default; CanSaveDataPrivate
		// compares against it.
		SaveTimeout = 2f;
	}

	public static float SaveTimeout { get; set; }
	/// <summary>
	/// Starts at negative infinity so the time since the last save is infinite and the first save
	/// is never throttled.
	/// </summary>
	private float _lastSavedTime = float.NegativeInfinity;

	private ConnectingState connectionState;

	/// <summary>
	/// Remembered by ConnectToPlayfab so that TryToConnectAgain can reconnect with the same
	/// identity type.
	/// </summary>
	private CloudSaveType lastCloudSaveType = CloudSaveType.AndroidDeviceId;

	public static event Action OnConnectedToPlayFab;
	public static event Action<PlayFabError> OnFailedToConnectToPlayfab;

	private ICloudSaverAdapter _adapter;

	/// <summary>
	/// Earliest unscaled time at which TryToConnectAgain may start another login; each attempt
	/// pushes it connectionTimeOut seconds ahead.
	/// </summary>
	private float nextConnectionTime;
    private float connectionTimeOut = 1;

    /// <summary>
    /// Seconds before a login is rejected as timed out; they are counted by promiseTimer, so they
    /// only pass while Update is being called.
    /// </summary>
    private float loginTimeOut = 10;

    /// <summary>
    /// Replayed when Login runs while already connected or with DontCloudSave; it is null until a
    /// real login has succeeded.
    /// </summary>
    private PlayFab.ClientModels.LoginResult lastLoginResult;

	//Timer
	RSG.PromiseTimer promiseTimer;

	public static void InitializeAndConnect(ICloudSaverAdapter adapter, CloudSaveType cloudSaveType, 
        Action onSuccess, Action<Exception> onFail = null)
    {
        // Initialize must come first, because ConnectToPlayfab uses promiseTimer straight away.
        Instance.Initiallize(adapter);
        Instance.ConnectToPlayfab(cloudSaveType, onSuccess, onFail);
    }

	public static void LoadData(Action onFinished)
	{
		Instance.LoadDataPrivate(onFinished);
	}

	public static void LoadAppData(Action onFinished)
	{
			Instance.LoadAppDataPrivate(onFinished);
	}

	public static bool CanSaveData()
	{
		return Instance.CanSaveDataPrivate();
	}

	public static void SaveData() 
	{
		Instance.SaveDataPrivate();
	}

    public static string PlayFabId { get; private set; }

    /// <summary>
    /// Reading this property has a side effect: when the state is disconnected it starts a
    /// throttled reconnect, and it returns false while that login is still in progress.
    /// </summary>
    public bool IsConnectedToPlayfab
    {
        get
        {
            if (connectionState == ConnectingState.disconnected)
            {
                TryToConnectAgain();
            }

            return connectionState == ConnectingState.connected;
        }
    }

	/// <summary>
	/// A null adapter falls back to the default player data adapter; the promise timer is created
	/// only once and is reused by later calls.
	/// </summary>
	public void Initiallize(ICloudSaverAdapter adapter)
	{
        if(adapter != null)
        {
            _adapter = adapter; 
        }
        else
        {
            Debug.Log("[CloudSaver] No external adapter was found, using default.");
            _adapter = new PrilaVo.Framework.Data.Adapters.PlayerDataCloudSaverAdapter();
        }

		if (promiseTimer == null)
		{
			promiseTimer = new PromiseTimer ();
		}
	}

	public void ConnectToPlayfab(CloudSaveType cloudSaveType, Action onSuccess, Action<Exception> onFail)
    {
        lastCloudSaveType = cloudSaveType;

        // Stores PlayFabId only for a non-null result, since DontCloudSave or a replayed login can
        // resolve with null, and then calls the caller's callback.
        Action<LoginResult> OnSuccess = loginResult =>
        {
            if (loginResult != null)
            {
                PlayFabId = loginResult.PlayFabId;
            }
            if (onSuccess != null)
            {
                onSuccess();
            }
        };

        //Login timeout
        IPromise<LoginResult> loginCallback =  Login(cloudSaveType);

        // The timeout promise is rejected by the timer after loginTimeOut seconds; Race settles
        // with whichever of the login and the timeout settles first.
        Promise<LoginResult> timeout = new Promise<LoginResult>();

		IPromise loginTimeoutCallback = promiseTimer.WaitFor(loginTimeOut).Then(() =>
			{
				//Throw exception, cuse timeout
				var ex = new Exception ("[CloudSaver] Got timed out while connecting to PlayFab");
				timeout.Reject (ex);
			});

        // Both a login failure and a timeout reach the same error branch, which logs the message
        // and passes the exception on to onFail.
        Promise<LoginResult>.Race(loginCallback, timeout)
			.Then(loginResult =>
			{
				if (OnSuccess != null)
				{
					OnSuccess (loginResult);
				}
			},
			exception =>
			{
                Debug.LogError(exception.Message);
				if (onFail != null)
				{
					onFail(exception);
				}
			});
    }

    /// <summary>
    /// Drives promiseTimer; without these calls the login timeout never fires.
    /// </summary>
    public void Update(float deltaTime)
	{
		if (promiseTimer != null)
		{
			promiseTimer.Update(deltaTime);
		}
	}

    /// <summary>
    /// Reconnects use the login type of the last ConnectToPlayfab call.
    /// </summary>
    private void TryToConnectAgain()
    {
        // Example: if an attempt starts at t=5.0 with connectionTimeOut 1, reads before t=6.0 only
        // log and return, and the next attempt may start at 6.0.
        if (connectionState == ConnectingState.disconnected)
        {
            if (Time.unscaledTime < nextConnectionTime)
            {
                Debug.Log("[CloudSaver] Sorry, cant connect so frequently. Next connection try is allowed in " + (nextConnectionTime - Time.unscaledTime));
                return;
            }

            nextConnectionTime = Time.unscaledTime + connectionTimeOut;

            ConnectToPlayfab(lastCloudSaveType, null, null);
        }
    }

    private IPromise<LoginResult> Login(CloudSaveType loginType)
    {
        Debug.Log("[CloudSaver] Connecting to PlayFab...");

        // Acts as a gate: only a disconnected state moves on to a new login. A second request
        // during connecting is rejected, and one after connecting resolves at once with the stored
        // result.
        switch (connectionState)
        {
            case ConnectingState.disconnected:
                connectionState = ConnectingState.connecting;
                break;

            case ConnectingState.connecting:
                var exception = new InvalidOperationException("[CloudSaver] Trying to connect while connecting. Aborting second connection request.");
                return Promise<LoginResult>.Rejected(exception);

            case ConnectingState.connected:
                Debug.LogWarning("[CloudSaver] Trying to login when already logged in. Launch success with last login result.");
                return Promise<LoginResult>.Resolved(lastLoginResult);
        }

        Promise<LoginResult> promise = new Promise<LoginResult>();

        // Sets the state to connected before raising OnConnectedToPlayFab and resolving, so
        // handlers already see the connection as live.
        Action<LoginResult> onSuccess = (loginResult) =>
        {
            connectionState = ConnectingState.connected;
            lastLoginResult = loginResult;

            if (OnConnectedToPlayFab != null)
            {
                OnConnectedToPlayFab();
            }

            promise.Resolve(loginResult);
        };

        // Resets the state to disconnected so that the next IsConnectedToPlayfab read can retry,
        // then turns the PlayFab error report into an exception.
        Action<PlayFabError> onFail = (error) =>
        {
            connectionState = ConnectingState.disconnected;

            if (OnFailedToConnectToPlayfab != null)
            {
                OnFailedToConnectToPlayfab(error);
            }

            var exception = new Exception(error.GenerateErrorReport());
            promise.Reject(exception);
        };

        switch (loginType)
        {
            // Makes no network call: it marks the state as connected, raises the event and
            // resolves with the stored result, which is null if no real login has happened.
            case CloudSaveType.DontCloudSave:
                onSuccess(lastLoginResult);
                return Promise<LoginResult>.Resolved(lastLoginResult);

            case CloudSaveType.AppleGameCenter:
                LoginWithGameCenter(onSuccess, onFail);
                break;

            case CloudSaveType.AndroidDeviceId:
                LoginWithAndroidDeviceID(onSuccess, onFail);
                break;

            case CloudSaveType.GooglePlayGames:
                LoginWithGoogleAccount(onSuccess, onFail);
                break;

            case CloudSaveType.iOSDeviceId:
                LoginWithiOSDeviceID(onSuccess, onFail);
                break;

            case CloudSaveType.TestEditorId:
                LoginWithDummyAccount(onSuccess, onFail);
                break;
            case CloudSaveType.Facebook:
                LoginWithFacebookAccount(onSuccess, onFail);
                break;
        }

        return promise;
    }

    private void LoginWithGameCenter(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
    {
        // CreateAccount true makes PlayFab create a new account when this Game Center id has none
        // yet.
        var request = new LoginWithGameCenterRequest { PlayerId = Social.localUser.id, CreateAccount = true };

        PlayFabClientAPI.LoginWithGameCenter(request,
        (result) =>
        {
            Debug.Log("[CloudSaver] Connected to PlayFab by GameCenter");

            SetTitleDisplayNameIfEmpty(PlayFabId, Social.localUser.userName);

            if (onSuccess != null)
            {
                onSuccess(result);
            }
        },
        (error) =>
        {
            Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
            Debug.Log(error.GenerateErrorReport());

            if (onFail != null)
            {
                onFail(error);
            }
        });
    }

    private void LoginWithAndroidDeviceID(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
    {
        var request = new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true};

        PlayFabClientAPI.LoginWithAndroidDeviceID(request,
        (result) =>
        {
            Debug.Log("[CloudSaver] Connected to PlayFab by device ID");
            if (onSuccess != null)
            {
                onSuccess(result);
            }

			// Only applied when the account has no title display name yet. Range(0, 10000) on ints
			// yields 0 to 9999, so a name looks like "Gladiator4821" with no space.
			SetTitleDisplayNameIfEmpty(result.PlayFabId, ("Gladiator" + UnityEngine.Random.Range(0, 10000)));
        },
        (error) =>
        {
            Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
            Debug.Log(error.GenerateErrorReport());

            if (onFail != null)
            {
                onFail(error);
            }
        });
    }

    private void LoginWithiOSDeviceID(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
    {
        var request = new LoginWithIOSDeviceIDRequest
        {
            DeviceId = SystemInfo.deviceUniqueIdentifier,
            CreateAccount = true
        };

        PlayFabClientAPI.LoginWithIOSDeviceID(request,
        (result) =>
        {
            Debug.Log("[CloudSaver] Connected to PlayFab by device ID");
            if (onSuccess != null)
            {
                onSuccess(result);
            }

			// The iOS variant puts a space before the number and draws it from 0 to 999999.
			SetTitleDisplayNameIfEmpty(result.PlayFabId, ("Gladiator " + UnityEngine.Random.Range(0, 1000000)));
        },
        (error) =>
        {
            Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
            Debug.Log(error.GenerateErrorReport());

            if (onFail != null)
            {
                onFail(error);
            }
        });
    }

    private void LoginWithGoogleAccount(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
    {
    }

	private void LoginWithDummyAccount(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
	{
		var request = new LoginWithCustomIDRequest
			{
				CustomId = SystemInfo.deviceUniqueIdentifier,
				CreateAccount = true
			};

		PlayFabClientAPI.LoginWithCustomID(request,
		(result) =>
			{
				Debug.Log("[CloudSaver] Connected to PlayFab by test account");
				// The test and Facebook logins only read the existing display name into the cache
				// and never set a default one.
				GetTitleDisplayName(result.PlayFabId);
				if (onSuccess != null)
				{
					onSuccess(result);
				}
			},
	    (error) =>
			{
				Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
				Debug.Log(error.GenerateErrorReport());

				if (onFail != null)
				{
					onFail(error);
				}
			});
	}

	private void LoginWithFacebookAccount(Action<LoginResult> onSuccess, Action<PlayFabError> onFail)
	{
		var request = new LoginWithFacebookRequest
		{
			AccessToken = FB.ClientToken,
			CreateAccount = true,
			TitleId = PlayFabSettings.TitleId
		};

		PlayFabClientAPI.LoginWithFacebook(request,
			(result) =>
			{
				Debug.Log("[CloudSaver] Connected to PlayFab by test account");
				GetTitleDisplayName(result.PlayFabId);
				if (onSuccess != null)
				{
					onSuccess(result);
				}
			},
			(error) =>
			{
				Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
				Debug.Log(error.GenerateErrorReport());

				if (onFail != null)
				{
					onFail(error);
				}
			});
	}

	public static string DisplayName
	{
		get { return Instance.displayName; }
	}

	private string displayName = string.Empty;

	/// <summary>
	/// Caches the account's title display name in displayName, then passes the full account info on
	/// to the optional callbacks.
	/// </summary>
	private void GetTitleDisplayName(string playFabId, Action<GetAccountInfoResult> OnSuccess = null, Action<PlayFabError> OnFail = null )
	{
		PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest()
			{
				PlayFabId = playFabId
			}, res =>
			{
				displayName = res.AccountInfo.TitleInfo.DisplayName;
				Debug.Log("[CloudSaver] Successfully got user display name: " + DisplayName);

				if (OnSuccess != null)
				{
					OnSuccess(res);
				}

			}, error =>
			{
				Debug.Log("[CloudSaver] Got error acessing user name");
				Debug.Log(error.GenerateErrorReport());

				if (OnFail != null)
				{
					OnFail(error);
				}
			});
	}

	/// <summary>
	/// The cached name changes only after the server accepts the update, and the rename is also
	/// reported as an analytics event.
	/// </summary>
	public static void SetDisplayName(string newName, Action<UpdateUserTitleDisplayNameResult> OnSuccess = null, Action<PlayFabError> OnFail = null)
	{
		PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
			{
				DisplayName = newName
			}, request =>
			{
				Instance.displayName = newName;
				MediatorUnityAnalytics.SendEvent("leaderboard_change_name", new Dictionary<string, object>());

				if (OnSuccess != null)
				{
					OnSuccess(request);
				}

			}, error =>
			{
				Debug.Log("[CloudSaver] Got error connecting to PlayFab:");
				Debug.Log(error.GenerateErrorReport());

				if (OnFail != null)
				{
					OnFail(error);
				}
			});
	}

	/// <summary>
	/// Works in two requests: it first reads the account info, and only if the title display name
	/// is null or empty does it send newName; otherwise it caches the existing name. OnFail is used
	/// for failures of both requests.
	/// </summary>
	private void SetTitleDisplayNameIfEmpty(string playFabId, string newName, Action<UpdateUserTitleDisplayNameResult> OnSuccess = null, Action<PlayFabError> OnFail = null)
	{
		Action<GetAccountInfoResult> GetTitleNameEvent = (res) =>
		{
			if (string.IsNullOrEmpty(res.AccountInfo.TitleInfo.DisplayName))
			{
				//Change name 
				PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest()
				{
					DisplayName = newName
				}, nameResult =>
				{
					displayName = nameResult.DisplayName;
					Debug.Log("[CloudSaver] Successfully set user display name: " + DisplayName);

					if (OnSuccess != null)
					{
						OnSuccess(nameResult);
					}

				}, error =>
				{
					Debug.Log("[CloudSaver] Got error renaming user");
					Debug.Log(error.GenerateErrorReport());

					if (OnFail != null)
					{
						OnFail(error);
					}
				});
			}
			else
			{
				displayName = res.AccountInfo.TitleInfo.DisplayName;
			}
		};

		GetTitleDisplayName(playFabId, GetTitleNameEvent, OnFail);
	}

	private void LoadDataPrivate(Action onFinished)
	{
		// When not connected, onFinished still runs at once, so a caller waiting for completion is
		// never left hanging; the IsConnectedToPlayfab read may also start a reconnect.
		if (!IsConnectedToPlayfab)
		{
			if (onFinished != null)
			{
				onFinished();
			}

			Debug.Log("[CloudSaver] Cant load data couse not connected to playFab");
			return;
		}

		//Load data from storage
        PlayFabClientAPI.GetUserData(new GetUserDataRequest()
            {
                Keys = null,
                IfChangedFromDataVersion = 0
            }, 
        (result) =>
        {
            // The request left Keys null to fetch every key, starting from data version 0; the
            // returned version is stored in PlayerPrefs before the adapter gets the data.
            PlayerPrefs.SetInt(_prefsDataVersionKey, (int)result.DataVersion);
            Debug.Log("[CloudSaver] Loaded user data version " + result.DataVersion);

            _adapter.OnDataLoaded(result.Data);

            if (onFinished != null)
            {
                onFinished();
            }
        },
        (error) =>
        {
            Debug.Log("[CloudSaver] Got error retrieving user data:");
            Debug.Log(error.GenerateErrorReport());

            // onFinished also runs on failure, so it signals that the load ended, not that it
            // succeeded.
            if (onFinished != null)
            {
				onFinished();
            }
        });

		//Load stats
		var keys = _adapter.GetStatisticsToSave().Select(p => p.Key).ToList();
		// The statistics request is sent right after the user data request without waiting for it,
		// and onFinished does not wait for the statistics.
		var getPlayerStatisticsRequest = new GetPlayerStatisticsRequest();
		getPlayerStatisticsRequest.StatisticNames = keys;

		PlayFabClientAPI.GetPlayerStatistics(getPlayerStatisticsRequest,
			(result) =>
			{
				// Exceptions from building the dictionary, for example duplicate statistic names,
				// or from the adapter are caught and only logged as a warning.
				try
				{
					_adapter.OnStatisticsLoaded(result.Statistics.ToDictionary(x => x.StatisticName, x => x.Value));
				}
				catch (Exception e)
				{
					Debug.LogWarning ("Can't deserialize data from PlayFab");
				}
			},
		    (error) =>
			{
				Debug.Log("[CloudSaver] Got error retrieving user statistic:");
				Debug.Log(error.GenerateErrorReport());
			});
	}

	private void LoadAppDataPrivate(Action onFinished)
	{
		if (!IsConnectedToPlayfab)
		{
			if (onFinished != null)
			{
				onFinished();
			}

			Debug.Log("[CloudSaver] Cant load data couse not connected to playFab");
			return;
		}

		PlayFabClientAPI.GetTitleData(new GetTitleDataRequest()
			{
			},
			(result) =>
			{
				// onFinished runs only when the request succeeds with non-null Data; after an
				// error or null data it is not called.
				if (result.Data != null)
				{
					_adapter.OnAppDataLoaded(result.Data);

					if (onFinished != null)
					{
						onFinished();
					}
				}
				else
				{
					Debug.Log("Title data is null.");
				}
			},
		    (error) =>
			{
				Debug.Log("Got error getting titleData:");
				Debug.Log(error.GenerateErrorReport());
			});
	}

	/// <summary>
	/// Deletes the two listed keys from the player's user data on the server. OnSuccess runs only
	/// after that succeeds, and the stored data version is updated.
	/// </summary>
	public static void Reset(Action OnSuccess)
	{
		var request = new UpdateUserDataRequest()
		{
			Permission = UserDataPermission.Private,
			Data = null,
			KeysToRemove = new List<string>() { "PlayerDataModel", "PvPPlayer" }
		};

		PlayFabClientAPI.UpdateUserData(request,
			(result) =>
			{
				PlayerPrefs.SetInt(_prefsDataVersionKey, (int)result.DataVersion);
				Debug.LogFormat("[CloudSaver] Reset all fields of user data version {0}", result.DataVersion);
				OnSuccess();
			},
			(error) =>
			{
				Debug.Log("[CloudSaver] Got error saving user data:");
				Debug.Log(error.GenerateErrorReport());
			});
	}

	/// <summary>
	/// Example: after a save at t=10 with SaveTimeout 2, a call at t=11.5 gives 1.5 &lt; 2 and
	/// returns false, while a call at t=12 returns true.
	/// </summary>
	private bool CanSaveDataPrivate()
	{
		if (!IsConnectedToPlayfab)
		{
			return false;
		}

		else if (Time.unscaledTime - _lastSavedTime < SaveTimeout)
		{
			return false;
		}

		return true;
	}

	private void SaveDataPrivate()
	{
		if (!CanSaveData())
		{
			return;
		}

		// The timestamp is set before any request is sent, so even saves whose requests fail count
		// toward the throttle.
		_lastSavedTime = Time.unscaledTime;

		var filteredData = _adapter.GetDataToSave().Where(f => IsFieldChanged(f.Key, f.Value));

		// Only fields whose value hash differs from the one last confirmed as saved are kept.
		var dataToSave = filteredData.ToDictionary(p => p.Key, p => p.Value);

		// Splits the changed fields into requests of at most ten keys: 23 changed fields become
		// requests of 10, 10 and 3, all sent without waiting for one another.
		while (dataToSave.Any())
		{
			var dataPart = new Dictionary<string, string>();
			foreach (var data in dataToSave.Take(10))
			{
				dataPart.Add(data.Key, data.Value);
			}

			// Keys are removed in a separate loop because removing them from dataToSave while Take
			// enumerates it would break the enumeration.
			foreach (var key in dataPart.Keys)
			{
				dataToSave.Remove(key);
			}

			var request = new UpdateUserDataRequest()
			{
				Permission = UserDataPermission.Private,
				Data = dataPart
			};

			PlayFabClientAPI.UpdateUserData(request, 
				(result) =>
				{
					// Hashes are recorded only for this batch and only on success, so fields from
					// a failed batch still count as changed and are sent again on the next save.
					PlayerPrefs.SetInt(_prefsDataVersionKey, (int)result.DataVersion);
					Debug.LogFormat("[CloudSaver] Saved {0} fields of user data version {1}", dataPart.Count, result.DataVersion);
					foreach (var key in dataPart)
					{
						SetFieldSavedValue(key.Key, key.Value);
					}

				},
			(error) =>
			{
				Debug.Log("[CloudSaver] Got error saving user data:");
				Debug.Log(error.GenerateErrorReport());
			});
		}

		//Stats
		SaveUserStatistics();
	}

	private void SaveUserStatistics()
	{
	}

	/// <summary>
	/// Compares the Base64 MD5 hash of the UTF-8 value with the hash stored under "PfHash" plus the
	/// field name. A field with no stored hash reads as an empty string, so it always counts as
	/// changed. The value must not be null.
	/// </summary>
	private static bool IsFieldChanged(string field, string value)
	{
		using (MD5 sha1 = MD5.Create())
		{
			sha1.Initialize();
			sha1.ComputeHash(Encoding.UTF8.GetBytes(value));
			string base64 = System.Convert.ToBase64String(sha1.Hash);
			string hashValue = PlayerPrefs.GetString("PfHash" + field, string.Empty);

			return base64 != hashValue;
		}
	}

	/// <summary>
	/// Stores the same hash that IsFieldChanged computes, marking this value as saved for the
	/// field.
	/// </summary>
	private static void SetFieldSavedValue(string field, string value)
	{
		using (MD5 sha1 = MD5.Create())
		{
			sha1.Initialize();
			sha1.ComputeHash(Encoding.UTF8.GetBytes(value));
			string base64 = System.Convert.ToBase64String(sha1.Hash);
			PlayerPrefs.SetString("PfHash" + field, base64);
		}
	}
}
