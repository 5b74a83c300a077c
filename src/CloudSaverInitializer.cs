/*
 * A MonoBehaviour that starts the cloud login with the default adapter and sets FinishedLoading
 * and Error, which callers poll to learn when the login and the user data load have completed.
 */
using System;
using PlayFab;
using UnityEngine;

public class CloudSaverInitializer : MonoBehaviour
{
	public bool FinishedLoading { get; private set; }
	public bool Error { get; private set; }

	public void StartSaverInitializer(CloudSaveType cloudSaveType = CloudSaveType.DontCloudSave)
	{
		if (cloudSaveType == CloudSaveType.DontCloudSave)
		{
			FinishedLoading = true;
			return;
		}

		var adapter = new PrilaVo.Framework.Data.Adapters.PlayerDataCloudSaverAdapter();
		CloudSaver.InitializeAndConnect(adapter, cloudSaveType, OnSuccess, OnFailed);
	}

	public void OnSuccess()
	{
		CloudSaver.LoadAppData(() =>
			{
				Debug.Log("Title Data loaded");
			});

		// FinishedLoading waits only for the user data load; Error reflects only the login,
		// because LoadData reports completion even when it fails.
		CloudSaver.LoadData(()=> 
            {
                FinishedLoading = true;
			    Error = false;
            });
	}

	public void OnFailed(Exception e)
	{
		FinishedLoading = true;
		Error = true;
	}
}
