/*
 * Keeps one persistent object that starts cloud-save initialization, exposes the initializer's
 * loading and error state through static properties, and keeps an estimate of server time. Since
 * IsAuthenticated returns false, the first instance starts the initializer with AndroidDeviceId,
 * but only after the data integrity check passes. Once CloudSaver reports a PlayFab connection,
 * GetTime asks for server time every 10 seconds. Between replies, Update advances ServerDateTime
 * by unscaled frame time and ticks CloudSaver.
 */
using System;
using PrilaVo.Framework.Systems;
using PeldaTia.Core;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class PlayFabLogin : MonoBehaviour
{
    /// <summary>
    /// Shifts every received server time by this many days; for example, 2 makes ServerDateTime
    /// read two days ahead of the server.
    /// </summary>
    [SerializeField] private int daysOffset;
    
    public CloudSaverInitializer CurrentCloudSaverInitializer;

    public Text LogText;


    /// <summary>
    /// Static so other code can read it without a reference; it stays at DateTime's default until
    /// the first successful GetTime.
    /// </summary>
    public static DateTime ServerDateTime;
 
    float lastSavedTime;


    static PlayFabLogin instance;

    /// <summary>
    /// Reads false until the singleton exists and has an initializer assigned.
    /// </summary>
    public static bool IsFinishedLoad
    {
        get
        {
            if (instance != null)
            {
                if (instance.CurrentCloudSaverInitializer != null)
                    return instance.CurrentCloudSaverInitializer.FinishedLoading;
            }
            return false;
        }
    }

    public static bool Error
    {
        get
        {
            if (instance != null)
            {
                if (instance.CurrentCloudSaverInitializer != null)
                    return instance.CurrentCloudSaverInitializer.Error;
            }
            return false;
        }
    }
    // Start is called before the first frame update
    public void Start()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
            
            // If integrity fails, Start returns here, so no initializer starts and the time
            // polling below is never subscribed.
            if (!ApplicationDataIntegrity.IsSuccessData())
            {

                return;
            }

            if (!IsAuthenticated())
            {
                AuthPlayer();
            }
            else
            {
                if (CurrentCloudSaverInitializer)
                {
                    CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.DontCloudSave);
                }
                else
                {
                    Debug.Log("!!! Not found CurrentCloudSaverInitializer");
                }
            }
        }
        else
        {
            CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.DontCloudSave);
            
            Destroy(this.gameObject);
        }
        // InvokeRepeating uses a 0 delay and finds the method by name, so the first request goes
        // out immediately and GetTime must keep its name.
        CloudSaver.OnConnectedToPlayFab += () => { InvokeRepeating("GetTime", 0, 10); };
    }

    void Update()
    {
        
        // Unscaled time keeps the clock moving while timeScale is 0, for example while the
        // connection checker has paused the game.
        ServerDateTime = ServerDateTime.Add(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
        CloudSaver.Instance.Update(Time.unscaledDeltaTime);
    }
    public void AuthPlayer()
    {
        AuthPlayerSecond();
    }
    void AuthPlayerSecond()
    {
        CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.AndroidDeviceId);
    }

    public bool IsGameCenterAvailable()
    {
        return false;
    }


    public bool IsAuthenticated()
    {
        return false;
    }

    void AuthenticationFinished(string log)
    {
        AddLog("Auth Success");
        AddLog(log);
        // A log of exactly "{}" chooses AppleGameCenter; any other text chooses DontCloudSave;
        // nothing happens if no initializer is assigned.
        if (log.Equals("{}"))
        {
            if (CurrentCloudSaverInitializer)
            {
                CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.AppleGameCenter);

            }
        }
        else
        {
            if (CurrentCloudSaverInitializer)
            {
                CurrentCloudSaverInitializer.StartSaverInitializer(CloudSaveType.DontCloudSave);

            }
        }
    }
 

    void GetCatalogHandler(GetCatalogItemsResult result)
    {
        foreach (CatalogItem item in result.Catalog)
        {
            AddLog(item.DisplayName + " : " + item.Description);
        }
    }

    void AddLog(string Text)
    {
        if (LogText)
            LogText.text += "\n" + Text;
        Debug.Log(Text);
    }
     

    public void GetTime()
    {
        // While not connected, each repeated call does nothing, so the timer can keep running
        // safely.
        if (CloudSaver.Instance.IsConnectedToPlayfab)
        {
            PlayFabClientAPI.GetTime(new GetTimeRequest(), OnGetTimeSuccess, OnGetTimeFailed);
        }
    }

    private void OnGetTimeSuccess(GetTimeResult result)
    {
        // Replaces the locally advanced clock, which corrects drift. For example, a server time of
        // 12:00 with daysOffset 1 becomes 12:00 on the next day.
        ServerDateTime = result.Time + TimeSpan.FromDays(daysOffset);
        lastSavedTime = Time.realtimeSinceStartup;
    }

    private void OnGetTimeFailed(PlayFabError error)
    {
        Debug.LogError($"[PlayFabLogin] Taking server time failed with error {error.ErrorMessage}");
    }
}
