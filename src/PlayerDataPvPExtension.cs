/*
 * Connects the player's PvP data to PlayFab. It uploads a public snapshot of the first avatar's
 * inventory, equipment and stats, reads leaderboard entries for the rating statistic, reports
 * battle results to CloudScript functions, and maps positions and ratings to groups, ranks and
 * rewards from the first GameSettingsProfile. Load asks CloudScript to initialise statistics and
 * then uploads the snapshot, while Save only uploads it. CheckPvPState combines a position lookup
 * with a statistics fetch to detect group changes, weekly rewards and battles recorded on the
 * server. A separate path registers numbered bot accounts, logs into each one, gives it a random
 * rating and uploads a snapshot built from a random mob profile.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Data.Profiles.Game;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;

public static class PlayerDataPvPExtension
{
    private const string statisticPvPLevel = "PvPRaiting";

    private const string getRandomPvPEnemieFunc = "GetRandomPvPPlayer";

    private const string OnPvPVictoryFunc = "OnPvPVictory";
    private const string OnPvPFailFunc = "OnPvPFail";
    private const string OnPvPEscapeFunc = "OnPvPEscape";
    private const string InitPvPStatisticFunc = "InitPvPStatistic";

    private const string playerPvPData = "PvPPlayer";

    /// <summary>
    /// Unit snapshot written with JsonUtility under the PvPPlayer user data key. The constructor
    /// fills it from an avatar's unit, and GetUnitProfile turns it back into a usable profile.
    /// </summary>
    private class PvPPlayerModel
    {
        public int IdDataBase;
        public InventoryComponent currentInventory;
        public EquipmentComponent currentEquipment;
        public System.Collections.Generic.List<StatProperty> stats;

        public PvPPlayerModel(AvatarProfileBase avatar)
        {
            IdDataBase = avatar.Id;
            currentInventory = avatar.Unit.Inventory;
            currentEquipment = avatar.Unit.Equipment;
            stats = avatar.Unit.Stats;
        }

        public UnitProfileBase GetUnitProfile()
        {
            // Instantiate makes a copy of the database profile, so overwriting its unit data below
            // leaves the shared asset untouched.
            var profile = UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfile(IdDataBase)) as UnitProfileBase;
            profile.Unit.Inventory = currentInventory;
            profile.Unit.Equipment = currentEquipment;
            profile.Unit.Stats = stats;
            return profile;
        }
    }

    private const string passwordPvPMob = "<pvp-mob-password>";
    private const string titleID = "<playfab-title-id>";
    public static void Save() { SavePvPPlayer(); }
    public static void Load()
    {
        InitPlayerStatistic();
        SavePvPPlayer();
    }
    /// <summary>
    /// Fetches the first 100 entries of the rating leaderboard, starting at position 0. On error
    /// the failure is only logged and the callback is not called.
    /// </summary>
    public static void RequestPvPLeaderBoard(System.Action<List<PlayerLeaderboardEntry>> OnLeaderBoardLoaded)
    {
        GetLeaderboardRequest gbr = new GetLeaderboardRequest
        {
            MaxResultsCount = 100,
            StatisticName = statisticPvPLevel,
            StartPosition = 0,
        };

        PlayFabClientAPI.GetLeaderboard(gbr,
            (result) => {
                OnLeaderBoardLoaded?.Invoke(result.Leaderboard);
            },
            (error) => {Debug.LogError("GetLeaderboardAroundPlayerRequest Error -> " + error.Error);});
    }
    public static void RequestPvPLeaderBoardPos(System.Action<PlayerLeaderboardEntry> OnLeaderBoardLoaded, string searchID = "")
    {
        GetLeaderboardAroundPlayerRequest gbr = new GetLeaderboardAroundPlayerRequest
        {
            PlayFabId = searchID,
            MaxResultsCount = 1,
            StatisticName = statisticPvPLevel,
        };

        PlayFabClientAPI.GetLeaderboardAroundPlayer(gbr,
            (result) => {
                // With MaxResultsCount 1 there is at most one entry. The callback does not run
                // when the result is empty or the request fails.
                if (result.Leaderboard.Count > 0) OnLeaderBoardLoaded?.Invoke(result.Leaderboard[0]);
            },
            (error) => {Debug.LogError("GetLeaderboardAroundPlayerRequest Error -> " + error.Error);});
    }
    public static void RequestRandomPvPEnemie(Action<PlayerLeaderboardEntry> OnEnemieLoaded)
    {
        var request = new ExecuteCloudScriptRequest();
        request.FunctionName = getRandomPvPEnemieFunc;

        // The CloudScript result must be a JSON object whose messageValue, as a string, parses
        // into a PlayerLeaderboardEntry. A null result or a missing key returns without calling
        // back.
        PlayFabClientAPI.ExecuteCloudScript(request,
            (result) =>{
                // Cloud Script returns arbitrary results, so you have to evaluate them one step and one parameter at a time
                PlayFab.Json.JsonObject jsonResult = (PlayFab.Json.JsonObject)result.FunctionResult; 
                if (jsonResult == null)
                {
                    return;
                }

                object messageValue;
                if (jsonResult.TryGetValue("messageValue", out messageValue))
                {
                    var unit = JsonUtility.FromJson<PlayerLeaderboardEntry>(messageValue.ToString());
                    OnEnemieLoaded?.Invoke(unit);
                } 
            },
            (error) => {Debug.LogError("RequestRandomPvPEnemie Error -> " + error.Error);});
    }
    public static void OnPvPVictory(string enemieId)
    {
        // Local counters change before the server call and are not rolled back if it fails.
        // CheckPvPState later overwrites the victory and fail counters with the server statistics.
        PlayerDataManager.PlayerData.PvpVictories++;
        PlayerDataManager.PvpWinSeries++;

        var request = new ExecuteCloudScriptRequest();
        request.FunctionName = OnPvPVictoryFunc;
        request.FunctionParameter = new { enemieId = enemieId }; // The parameter provided to the CloudScript, in the form of a json object

        PlayFabClientAPI.ExecuteCloudScript(request,
            null,
            (error) => {Debug.LogError("OnPvPVictoryFunc Error -> " + error.Error);});
    }
    public static void OnPvPEscape(string enemieId)
    {
        PlayerDataManager.PlayerData.PvpEscapes++;

        var request = new ExecuteCloudScriptRequest();
        request.FunctionName = OnPvPEscapeFunc;
        request.FunctionParameter = new { enemieId = enemieId }; // The parameter provided to the CloudScript, in the form of a json object

        PlayFabClientAPI.ExecuteCloudScript(request,
            null,
            (error) => {Debug.LogError("OnPvPVictoryFunc Error -> " + error.Error);});
    }
    public static void OnPvPFail(string enemieId)
    {
        PlayerDataManager.PlayerData.PvpFails++;

        // Averages the finished series with the previous average, so older series lose half their
        // weight at each loss. For example, an average of 3 and a series of 5 give (3 + 5) / 2 =
        // 4, and then the series resets to 0.
        PlayerDataManager.AveragePvpWinSeries += PlayerDataManager.PvpWinSeries; PlayerDataManager.AveragePvpWinSeries /= 2f;
        PlayerDataManager.PvpWinSeries = 0;

        var request = new ExecuteCloudScriptRequest();
        request.FunctionName = OnPvPFailFunc;
        request.FunctionParameter = new { enemieId = enemieId }; // The parameter provided to the CloudScript, in the form of a json object

        PlayFabClientAPI.ExecuteCloudScript(request,
            null,
            (error) => {Debug.LogError("OnPvPVictoryFunc Error -> " + error.Error);});
    }
    public static void RequestAccauntInfo(System.Action<UserAccountInfo> OnLoaded)
    {
        var request = new GetAccountInfoRequest();
        // No error callback is passed, so OnLoaded is not called when the request fails.
        // RequestFriends below behaves the same way.
        PlayFabClientAPI.GetAccountInfo(request, 
            (result) => {OnLoaded?.Invoke(result.AccountInfo); },null,null);
    }
    public static void RequestFriends(System.Action<List<FriendInfo>> OnLoaded)
    {
        var request = new GetFriendsListRequest();
        PlayFabClientAPI.GetFriendsList(request, 
            (result) => {OnLoaded?.Invoke(result.Friends); },null,null);
    }
    public static void AddToFriends(PlayerLeaderboardEntry player)
    {
        var request = new AddFriendRequest { FriendPlayFabId = player.PlayFabId };
        // Fire and forget: neither success nor failure is reported.
        PlayFabClientAPI.AddFriend(request, null, null);
    }

    public static void CheckPvPState(Action<PvPGroupData> OnJoinToNewGroup, Action<PvPGroupData> OnWeklyReward, Action<int,int> OnCompletedOfflineBatles)
    {
        RequestPvPLeaderBoardPos(
            (player) => 
            {
                // Compares PvpMaxJointedGroup before and after PvpCurrentGroup is assigned.
                // OnJoinToNewGroup therefore fires only when that assignment changes the maximum
                // group.
                int oldGroup = PlayerDataManager.PlayerData.PvpMaxJointedGroup;
                PlayerDataManager.PlayerData.PvpCurrentGroup = GetPvPGroupIndex(player.Position);
                var playerGroup = GetPvPGroup(PlayerDataManager.PlayerData.PvpMaxJointedGroup);
                if(oldGroup != PlayerDataManager.PlayerData.PvpMaxJointedGroup  && playerGroup!=null)
                {
                    OnJoinToNewGroup?.Invoke(playerGroup);
                }
                var interval = new TimeSpan(PlayFabLogin.ServerDateTime.Ticks - PlayerDataManager.PlayerData.PvpLastDailyRewardTime.Ticks);
                // Days counts whole days, so the reward needs at least seven full days. For
                // example, 7 days 1 hour gives 7 and grants it, while 6 days 23 hours gives 6 and
                // does not. The timestamp moves forward only when a handler is supplied, so a
                // missing handler leaves the reward pending.
                if (interval.Days > 6 && OnWeklyReward != null)
                {
                    OnWeklyReward?.Invoke(playerGroup);
                    PlayerDataManager.PlayerData.PvpLastDailyRewardTime = PlayFabLogin.ServerDateTime;
                }   
            });

        
        GetPlayerStatisticsRequest request = new GetPlayerStatisticsRequest
        {
            StatisticNames = new List<string> { "PvPFails", "PvPVictories" }
        };
        
        // The difference between the server and local counts is the number of results recorded on
        // the server since the local counters last matched. For example, 10 local and 13 server
        // victories give 3. The local counters are then replaced with the server values.
        System.Action<GetPlayerStatisticsResult> success = (result) => {
            int victories = 0; int failes = 0;
            foreach (var stat in result.Statistics) 
            {
                if (stat.StatisticName == "PvPFails") 
                {failes = stat.Value - PlayerDataManager.PlayerData.PvpFails; PlayerDataManager.PlayerData.PvpFails = stat.Value; }
                if (stat.StatisticName == "PvPVictories")
                {victories = stat.Value - PlayerDataManager.PlayerData.PvpVictories; PlayerDataManager.PlayerData.PvpVictories = stat.Value; }
            }
            // Negative differences, where the local count is ahead of the server, are clamped to 0
            // and do not trigger the callback.
            victories = Mathf.Clamp(victories, 0, int.MaxValue); failes = Mathf.Clamp(failes, 0, int.MaxValue);
            if (failes > 0 || victories > 0) {OnCompletedOfflineBatles?.Invoke(victories, failes);}
        };
        System.Action<PlayFabError> fail =  (error) => {Debug.LogError("GetPlayerStatisticsRequest Error -> " + error.Error); };
        PlayFabClientAPI.GetPlayerStatistics(request,success,fail);
    }
    /// <summary>
    /// Both callbacks are null, so neither the result nor an error is observed.
    /// </summary>
    private static void InitPlayerStatistic()
    {
        PlayFabClientAPI.ExecuteCloudScript(
            new ExecuteCloudScriptRequest()
            {
                FunctionName = InitPvPStatisticFunc
            },
            null,
            null
        );
    }
    private static void SavePlayerStatistic()
    {
        int level = PlayerDataManager.GetPlayerAvatar(0).Avatar.PvPLeveling.Index;
        // Ratings below 1000 are raised to 1000 before upload. For example, 850 is sent as 1000.
        if (level < 1000) { level = 1000; }
        UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
            {
            new StatisticUpdate { StatisticName = statisticPvPLevel, Value = level }
            }
        };

        PlayFabClientAPI.UpdatePlayerStatistics(request,
            (result) => 
            {
                if (result.CustomData != null)
                    Debug.Log(result.CustomData.ToString());
            },
            (error) => {Debug.LogError("UpdatePlayerStatisticsRequest Error -> " + error.Error);});
    }
    private static void LoadPlayerStatistic()
    {
        GetPlayerStatisticsRequest request = new GetPlayerStatisticsRequest
        {
            StatisticNames = new List<string> { statisticPvPLevel }
        };

        PlayFabClientAPI.GetPlayerStatistics(request, OnPvPLevelLoaded, null);
    }
    /// <summary>
    /// Applies the same 1000 floor when reading, then writes the rating into the first avatar's
    /// PvPLeveling.Index.
    /// </summary>
    private static void OnPvPLevelLoaded(GetPlayerStatisticsResult result)
    {
        foreach (var stat in result.Statistics)
        {
            if (stat.StatisticName == statisticPvPLevel)
            {
                int level = stat.Value;
                if (level < 1000) { level = 1000; }
                PlayerDataManager.GetPlayerAvatar(0).Avatar.PvPLeveling.Index = level;
            }
        }
    }
    private static void SavePvPPlayer(MobProfileBase initByMobProfile = null)
    {
        // The model always starts from the first avatar, so IdDataBase keeps the avatar's id even
        // when a mob supplies the stats, inventory and equipment.
        var playerRaitingData = new PvPPlayerModel(PlayerDataManager.GetPlayerAvatar(0));
        if (initByMobProfile != null)
        {
            playerRaitingData.stats = initByMobProfile.Unit.Stats;
            playerRaitingData.currentInventory = initByMobProfile.Unit.Inventory;
            playerRaitingData.currentEquipment = initByMobProfile.Unit.Equipment;
            // Iterates over an array copy so that RemoveItem does not change the collection being
            // enumerated. An item is kept only if its index appears as the Second value of some
            // equipment slot, so only equipped items survive.
            foreach (var item in playerRaitingData.currentInventory.Inventory.ToArray())
            {
                bool isShouldRemove = false;
                foreach (var slot in playerRaitingData.currentEquipment.Slots)
                {
                    if (item.Index == slot.Second) { isShouldRemove = true; }
                }
                if (!isShouldRemove) {playerRaitingData.currentInventory.RemoveItem(item.First, item.Second);}
            }

            var suits = EntityProfilesDb.GetProfiles<SuitProfileBase>();
            // Random.Range with int arguments excludes the maximum, so the index covers 0 to
            // Length-1.
            var suit = suits[UnityEngine.Random.Range(0, suits.Length)];
            playerRaitingData.currentInventory.AddItem(new ItemInfoProperty(suit.Id), 1);
            playerRaitingData.currentEquipment.SetSlotItem(EquipmentSlots.Body, playerRaitingData.currentInventory.GetItemSlot(suit).Index);
        }

        var playerData = JsonUtility.ToJson(playerRaitingData);
        // Public permission lets other players read this key through RequestPvPUnitProfile.
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {{playerPvPData,playerData }},
            Permission = UserDataPermission.Public,
        }, null, null);
    }
    public static void RequestPvPUnitProfile(string playerPlayFabID, Action<UnitProfileBase> OnUnitLoaded)
    {
        // Request User's Data
        PlayFabClientAPI.GetUserData(new GetUserDataRequest
        {
            Keys = new List<string> { playerPvPData },
            PlayFabId = playerPlayFabID
        },
        (result) => 
        {
            // Calls back with null on empty data and again after logging an error, so callers must
            // handle null.
            if (result.Data.Count == 0) { OnUnitLoaded?.Invoke(null); }
            foreach (var key in result.Data)
            {
                if (key.Key == playerPvPData)
                {
                    OnUnitLoaded?.Invoke(JsonUtility.FromJson<PvPPlayerModel>(key.Value.Value).GetUnitProfile());
                    break;
                }
            }
        },
        (error) => {Debug.LogError("RequestPvPUnitProfile Error -> " + error.Error); OnUnitLoaded?.Invoke(null);});
    }

    public static int GetPvPGroupIndex(int pvpRaitingPosition)
    {
        // Returns the first group whose MinRaitingLimit is greater than the position, or the last
        // group if none is. For example, with limits 10, 50 and 200, position 30 gives index 1 and
        // position 500 gives index 2.
        var groups = EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings.PvPGroups;
        int index = groups.Length - 1;
        for (int i = 0; i < groups.Length; i++)
        {
            if (pvpRaitingPosition < groups[i].MinRaitingLimit)
            {
                index = i;
                break;
            }
        }
        return index;
    }
    public static PvPGroupData GetPvPGroup(int index)
    {
        // Out-of-range indexes return a new default PvPGroupData instead of null.
        if (index < 0 || index >= EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings.PvPGroups.Length)
        {
            return new PvPGroupData();
        }
        return EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings.PvPGroups[index];
    }
    public static string GetPvPRank(int pvpRaiting)
    {
        string reward = String.Empty;
        // Every entry whose limit the rating reaches overwrites the result, so the last match in
        // list order wins. An empty string is returned if none is reached. For example, with
        // limits 1000 "A" and 1200 "B", a rating of 1250 gives "B".
        foreach (var data in EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings.PvPRewardDatas)
        {
            if (pvpRaiting >= data.raitingLimit)
            {
                reward = data.name;
            }
        }
        return reward;
    }
    public static PeldaTia.Project.Features.Rewards.Data.RewardProfileBase GetPvPReward(int pvpRaiting)
    {
        PeldaTia.Project.Features.Rewards.Data.RewardProfileBase reward = null;
        // Uses the same last-match rule as GetPvPRank. The result is null when no limit is reached
        // or when the profile is not a RewardProfileBase.
        foreach (var data in EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings.PvPRewardDatas)
        {
            if (pvpRaiting >= data.raitingLimit)
            {
                reward = EntityProfilesDb.GetProfile(data.rewardID) as PeldaTia.Project.Features.Rewards.Data.RewardProfileBase;
            }
        }
        return reward;
    }
    public static async void GeneratePVPMobes()
    {
        var results = new List<RegisterPlayFabUserResult>();
        // Starting at 1 registers one account fewer than there are mob profiles, named PvPMob1
        // upward, with one request per second.
        for (int i = 1; i < EntityProfilesDb.GetProfiles<MobProfileBase>().Length; i++)
        {
            await System.Threading.Tasks.Task.Delay(1000);
            var request = new RegisterPlayFabUserRequest
            {
                Username = "PvPMob" + i,
                DisplayName = "PvPMob" + i,
                Password = passwordPvPMob,
                TitleId = titleID
            };
            PlayFabClientAPI.RegisterPlayFabUser(request,
            (regResult) =>
            {
                Debug.Log("GeneratePVPMobes complited");
                results.Add(regResult);
            },
            (error) =>
            {
                Debug.Log("GeneratePVPMobes failed");
                foreach (var item in error.ErrorDetails)
                {
                    Debug.Log(item.Key);
                    foreach (var value in item.Value)
                    {
                        Debug.Log(value);
                    }
                }
            });
        }

        // Registration callbacks fill results asynchronously, and this fixed 15-second wait is all
        // that lets them arrive. An account registered after the wait is never initialised.
        await System.Threading.Tasks.Task.Delay(15000);
        foreach (var result in results)
        {
            InitGeneratedPvPMobe(result);
        }
    }
    private static void InitGeneratedPvPMobe(RegisterPlayFabUserResult resultReg)
    {
        var request = new LoginWithPlayFabRequest { Password = passwordPvPMob, Username = resultReg.Username, TitleId = titleID};
        // Logging in switches the client session to the generated account, so the statistic update
        // and SavePvPPlayer below write to that account. The rating is a random value from 1000 to
        // 1499.
        PlayFabClientAPI.LoginWithPlayFab(request, 
        (result) =>
        {
            PlayFabClientAPI.UpdatePlayerStatistics(
                new UpdatePlayerStatisticsRequest
                {
                    Statistics = new List<StatisticUpdate>
                    {
                        new StatisticUpdate { StatisticName = statisticPvPLevel, Value = UnityEngine.Random.Range(1000,1500) }
                    }
                },
                null,
                null
            );
            var mobs = EntityProfilesDb.GetProfiles<MobProfileBase>();
            SavePvPPlayer(mobs[UnityEngine.Random.Range(0, mobs.Length)]);
        }, null);
    }
}
