/*
 * Holds the player's saved state as one static PlayerDataModel and is the one place that reads and
 * changes it: currency, items, quests, arenas, chests, totems, altars, marathons, news and stat
 * training. LoadPlayerData must run first. It prefers a leftover local save file over the cloud
 * record, then GetPlayerAvatar builds a runtime avatar whose wallet, leveling, inventory, stats
 * and equipment are exchanged with the model. Many mutators change the model and raise a static
 * event for listeners, and some call Save. Save writes to the cloud when CloudSaver allows it and
 * otherwise to a compressed local file. Reward generators keep their last result in static lists,
 * which the GetLast accessors return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BattleGenerator;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Data.Profiles.Marathons;
using PrilaVo.Framework.Data.Profiles.Store;
using PrilaVo.Framework.Systems.QuestSystem;
using PrilaVo.Framework.Systems.Tutorial;
using PeldaTia;
using PeldaTia.Framework.Data.Common;
using PeldaTia.Framework.Data.Models.Players;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.Marathons;
using PeldaTia.Framework.Data.Properties.News;
using PeldaTia.Framework.Data.Properties.Player;
using PeldaTia.Framework.Data.Properties.Stats;
using PeldaTia.Framework.Data.Properties.Totems;
using PeldaTia.Framework.Data.Properties.WorldMap;
using PeldaTia.Project.Features.Rewards.Data;
using PeldaTia.Project.Features.Stats.Data.Leveling;
using PlayFab.ClientModels;
using UnityEngine;
using System.Linq;

namespace PrilaVo.Framework.Systems
{
    public class PlayerDataManager
    {
        /// <summary>
        /// Results of the most recent reward roll of each kind, read back through
        /// GetLastArenaRewards, GetLastLevelUpReward, GetLastChestRewards, GetLastQuestRewards and
        /// GetLastMarathonRewards after the rewards have been granted.
        /// </summary>
        private static List<Reward> lastArenaRewards = new List<Reward>();
        private static List<Reward> lastLevelUpRewards = new List<Reward>();
        private static List<Reward> lastChestRewards = new List<Reward>();
        private static List<Reward> lastQuestRewards = new List<Reward>();
        private static List<Reward> lastMarathonRewards = new List<Reward>();

        /// <summary>
        /// The persisted model, null until LoadPlayerData or GetPlayerAvatar fills it. Most members
        /// here dereference it without a null check, so they need loading to have happened.
        /// </summary>
        private static PlayerDataModel playerData;
        /// <summary>
        /// Runtime avatar created lazily by GetPlayerAvatar and never recreated afterwards, so the
        /// id argument of GetPlayerAvatar matters only on the first call.
        /// </summary>
        private static AvatarProfileBase playerProfileBase;
        /// <summary>
        /// Set true at the end of LoadPlayerData, just before OnDataLoaded is raised; nothing in
        /// this class sets it back to false.
        /// </summary>
        public static bool IsDataLoaded;
        /// <summary>
        /// Running count of levels gained; PlayerProfileBase_OnLevelChanged adds to it, and
        /// GenerateLevelUpRewards uses it as its loop count.
        /// </summary>
        private static int gainedLevels;

        public static event Action OnDataLoaded;

        /// <summary>
        /// Runtime Quest objects for quests in progress, filled by ActivateQuest and
        /// LoadActiveQuests. This list is not saved; the persisted state of each quest lives in
        /// playerData.Quests.
        /// </summary>
        private static List<Quest> activeQuests = new List<Quest>();
        private static List<Quest> lastCompletedQuests = new List<Quest>();

        /// <summary>
        /// Local fallback save path inside Unity's per-application persistent data folder,
        /// recomputed on each access.
        /// </summary>
        private static string pathFileSaves => Path.Combine(Application.persistentDataPath, saveFileName);

        private static string saveFileName = "PlayerAccount.bin";

        /// <summary>
        /// Ad rewards become available only once the fighting tutorial is completed.
        /// </summary>
        public static bool CanGetAdsReward => TutorialController.IsTutorialCompleted(TutorialTypes.fighting);

        public static PlayerDataModel PlayerData => playerData;
        public static List<Quest> ActiveQuests => activeQuests;

        public static int GainedLevels
        {
            get => gainedLevels;
            set => gainedLevels = value;
        }

        public static string LastRandomPvpOpponentId
        {
            get => PlayerData.LastRandomPvpOpponentId;
            set => PlayerData.LastRandomPvpOpponentId = value;
        }

        /// <summary>
        /// Stored as text in the model. With nothing stored, the getter reports one day before the
        /// current server time. The setter writes the short general format "g", which drops
        /// seconds, so a value read back is cut to the minute; Parse and ToString both follow the
        /// current culture.
        /// </summary>
        public static DateTime LastOpponentAdsRerollServerTime
        {
            get
            {
                if (string.IsNullOrEmpty(PlayerData.LastOpponentAdsRerollServerTime))
                    return PlayFabLogin.ServerDateTime.AddDays(-1);
                return DateTime.Parse(PlayerData.LastOpponentAdsRerollServerTime);
            }
            set => PlayerData.LastOpponentAdsRerollServerTime = value.ToString("g");
        }

        public static int PvpWinSeries
        {
            get => PlayerData.PvpWinSeries;
            set => PlayerData.PvpWinSeries = value;
        }

        public static float AveragePvpWinSeries
        {
            get => PlayerData.AveragePvpWinSeries;
            set => PlayerData.AveragePvpWinSeries = value;
        }

        /// <summary>
        /// EndBattle adds one to this on every win.
        /// </summary>
        public static int WinCountForChests
        {
            get => PlayerData.WinCountForChests;
            set => PlayerData.WinCountForChests = value;
        }

        public static bool RateUsWindowCompleted
        {
            get => PlayerData.RateUsWindowCompleted;
            set => PlayerData.RateUsWindowCompleted = value;
        }

        /// <summary>
        /// Ids of purchased starter packs, one entry per purchase; IsPurchased counts repeated ids
        /// against each pack's CountForUser limit.
        /// </summary>
        public static List<int> PurchasedStarterPack
        {
            get => PlayerData.PurchasedStarterPack;
            set => PlayerData.PurchasedStarterPack = value;
        }
        
        //============== EVENTS ==============

        public static event Action<Currency, int> OnChangeCurrencyAmount;

        /// <summary>
        /// Arguments are the previous level and the new level.
        /// </summary>
        public static event Action<int, int> OnLevelChanged;

        public static event Action<TotemProfile> OnSetTotem;

        public static event Action<TotemProfile> OnEndTotem;

        public static event Action<TotemProfile> OnSetAltar;

        public static event Action<TotemProfile> OnFailedSetAltar;

        public static event Action<ItemProfileBase, int> OnAddItem;

        public static event Action<ItemProfileBase, int> OnBuyItem;

        public static event Action<ItemProfileBase, int> OnRemoveItem;

        public static event Action<EquipmentProfileBase> OnEquipItem;

        public static event Action<ArenaProfileBase> OnUnlockArena;

        public static event Action<ProvinceProfileBase> OnUnlockProvince;

        public static event Action<QuestProfileBase> OnCompleteQuest;

        public static event Action<QuestProfileBase> OnCancelQuest;

        public static event Action<QuestProfileBase> OnActivateQuest;

        public static event Action<QuestProfileBase> OnLoadQuest;

        public static event Action<BattleResult> OnEndBattle;

        public static event Action OnStartTraining;

        public static event Action<bool> OnEndTraining;

        public static event Action<ChestProfile> OnOpenChest;

        public static event Action<ChestProfile> OnForceOpenChest;

        public static event Action<int> OnSetNewEquipment;

        public static event Action<int> OnUnsetNewEquipment;

        public static event Action<string> OnChangeNickName;

        //====================================

        public static void LoadPlayerData(Dictionary<string, UserDataRecord> data)
        {
            // The local file is read before anything else. Only Save writes it, and only when the
            // cloud could not be used, so when it exists it wins over the cloud record passed in.
            var localData = LoadLocalAccountFile();
            bool loadedDataFromLocalFile = false;
            // The file is deleted at once. If parsing below fails, its contents are gone and the
            // cloud record is used instead.
            RemoveLocalAccountDataFile();

            if (!localData.Equals(string.Empty))
            {
                try
                {
                    // Set before parsing so the catch block can clear it; a failed parse leaves
                    // playerData unchanged and lets the cloud branch run.
                    loadedDataFromLocalFile = true;
                    playerData = JsonUtility.FromJson<PlayerDataModel>(DecompressString(localData));
                }
                catch (Exception err)
                {
                    Console.WriteLine(err);
                    Debug.LogError("[PlayerDataManager] Got error loading local account data");
                    Debug.LogError(err.Message);
                    loadedDataFromLocalFile = false;
                }
            }

            // Cloud data is used only when no local file was loaded and the records contain the
            // PlayerDataModel key. With neither source, playerData stays as it was (null on a
            // first load), and GetPlayerAvatar then creates a fresh model.
            if (data != null && data.Count > 0 && !loadedDataFromLocalFile && data.ContainsKey("PlayerDataModel"))
                playerData = JsonUtility.FromJson<PlayerDataModel>(DecompressString(data["PlayerDataModel"].Value));
            
            // On its first call this binds the avatar to the loaded model, applies finished stat
            // training and clears stale daily quests. An avatar left from an earlier call is
            // returned as is and is not rebound.
            GetPlayerAvatar();
            // Data recovered from the local file goes back through Save, which sends it to the
            // cloud when possible or rewrites the local file that was just deleted.
            if (loadedDataFromLocalFile)
                Save();
            // Stamped in the culture's general long format "G" and written only by the next Save.
            playerData.LastLoginDateTime = PlayFabLogin.ServerDateTime.ToString("G");

            IsDataLoaded = true;
            OnDataLoaded?.Invoke();
        }
        
        private static void SaveLocalAccountFile(string text)
        {
            File.WriteAllText(pathFileSaves, text);
        }
        
        /// <summary>
        /// A missing file yields the empty string, which LoadPlayerData treats as having no local
        /// save.
        /// </summary>
        private static string LoadLocalAccountFile()
        {
            if (File.Exists(pathFileSaves))
                return File.ReadAllText(pathFileSaves);
            else
                return string.Empty;
        }
        
        private static void RemoveLocalAccountDataFile()
        {
            if (File.Exists(pathFileSaves))
                File.Delete(pathFileSaves);
        }

        /// <summary>
        /// When CloudSaver permits it, the data is saved to the cloud and the local file, now out
        /// of date, is deleted. Otherwise the whole model is written locally as the same compressed
        /// string that GetDataToSave puts under the PlayerDataModel key.
        /// </summary>
        public static void Save()
        {
            if (CloudSaver.CanSaveData())
            {
                CloudSaver.SaveData();
                RemoveLocalAccountDataFile();
            }
            else
            {
                var localData = GetDataStringToSave();
                SaveLocalAccountFile(localData);
            }
        }

        /// <summary>
        /// Only the local file is deleted here, and CloudSaver receives OnComplete. The in-memory
        /// model and avatar are left as they are.
        /// </summary>
        public static void Reset(Action OnComplete)
        {
            RemoveLocalAccountDataFile();
            CloudSaver.Reset(OnComplete);
        }

        public static string GetDataStringToSave()
        {
            return CompressString(JsonUtility.ToJson(playerData));
        }

        /// <summary>
        /// The key must match the one LoadPlayerData looks up in the cloud records.
        /// </summary>
        public static Dictionary<string, string> GetDataToSave()
        {
            return new Dictionary<string, string>()
            {
                {"PlayerDataModel", GetDataStringToSave() }
            };
        }
        
        /// <summary>
        /// Encoding steps: UTF-8 bytes, CLZF2 compression, Base64 text, then wrapped as the
        /// JsonData field of a small JSON object. DecompressString undoes them in reverse order.
        /// </summary>
        public static string CompressString(string source)
        {
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            byte[] bytes = encoding.GetBytes(source);
            byte[] buffer = CLZF2.Compress(bytes);
            string base64Data = Convert.ToBase64String(buffer);
            return JsonUtility.ToJson(new CompressData.CompressJson() {JsonData = base64Data});
        }

        public static string DecompressString(string source)
        {
            // A wrapper without a JsonData field gives the empty string instead of an exception.
            string buffer = JsonUtility.FromJson<CompressData.CompressJson>(source).JsonData;
            
            if (buffer == null)
                return string.Empty;

            // Malformed Base64 throws FormatException here; in LoadPlayerData only the local-file
            // branch catches exceptions.
            byte[] bytes = Convert.FromBase64String(buffer);
            var result = CLZF2.Decompress(bytes);
            string resString = System.Text.Encoding.UTF8.GetString(result);
            return resString;
        }
        
        //PlayerProfile =======================
        public static AvatarProfileBase GetPlayerAvatar(int id = 0)
        {
            // The avatar at index id in the profile database is cloned with Instantiate on the
            // first call only, so changes to the clone do not touch the shared asset. Later calls
            // return the same instance.
            if (playerProfileBase == null)
            {
                playerProfileBase = UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfiles<AvatarProfileBase>()[id]);

                // Existing save: the model's wallet, leveling, stats and equipment are assigned to
                // the avatar. The level controller is set from Level's Index, First (current
                // experience) and Second (required experience).
                if (playerData != null)
                {
                    playerProfileBase.Avatar.Wallet = playerData.Wallet;
                    playerProfileBase.Avatar.PvPLeveling = playerData.PvpLevel;
                    playerProfileBase.Unit.Leveling = playerData.Level;
                    playerProfileBase.LevelController.SetLevelCurrent(playerData.Level.Index);
                    playerProfileBase.LevelController.SetExperienceCurrent(playerData.Level.First);
                    playerProfileBase.LevelController.SetExperienceRequired(playerData.Level.Second);
                    // The saved inventory entries are copied into the avatar's own inventory
                    // container, and the model is then pointed at that container, so inventory
                    // changes made through the avatar are what gets saved.
                    playerProfileBase.Unit.Inventory.Inventory.Clear();
                    playerProfileBase.Unit.Inventory.Inventory.AddRange(playerData.CurrentInventory.Inventory);
                    playerData.CurrentInventory = playerProfileBase.Unit.Inventory;
                    playerProfileBase.Unit.Stats = playerData.Stats;
                    playerProfileBase.Unit.Equipment = playerData.CurrentEquipment;
                }
                else
                {
                    // New player: the model is filled from the avatar profile's defaults and saved
                    // at once.
                    playerData = new PlayerDataModel();
                    playerData.Wallet = playerProfileBase.Avatar.Wallet;
                    playerData.PvpLevel = playerProfileBase.Avatar.PvPLeveling;
                    playerData.Level = playerProfileBase.Unit.Leveling;
                    playerData.CurrentInventory = playerProfileBase.Unit.Inventory;
                    playerData.Stats = playerProfileBase.Unit.Stats;
                    playerData.CurrentEquipment = playerProfileBase.Unit.Equipment;
                    playerProfileBase.LevelController.SetLevelCurrent(playerProfileBase.Unit.Leveling.Index);
                    playerProfileBase.LevelController.SetExperienceCurrent(playerProfileBase.Unit.Leveling.First);
                    // Required experience for level 1 comes from the level formula profile the
                    // avatar refers to. Level is then rebuilt from the controller so that it
                    // carries this requirement.
                    var model = EntityProfilesDb.GetProfile(playerProfileBase.Avatar.LevelsFormulas) as LevelProfileBase;
                    playerProfileBase.LevelController.SetExperienceRequired(GGMath.GetRequiredExp(model, 1));
                    playerData.Level = new LevelingProperty(playerProfileBase.LevelController.LevelCurrentValue,
                        playerProfileBase.LevelController.ExperienceCurrent,
                        playerProfileBase.LevelController.ExperienceRequired);
                    Save();
                }
                
                // Both run only after playerData exists. Training that has already ended is
                // applied to the avatar's stats here, which needs playerProfileBase, assigned
                // above.
                CheckTrainingStatus();
                ReactivateDailyQuests();
                
                // These handlers are attached once, because this block runs only while
                // playerProfileBase is null.
                playerProfileBase.OnLevelChanged += PlayerProfileBase_OnLevelChanged;
                playerProfileBase.OnExperienceChanged += PlayerProfileBase_OnExperienceChanged;
            }

            return playerProfileBase;
        }

        /// <summary>
        /// Copies the avatar's leveling into the model after each experience change; the val
        /// argument is not used.
        /// </summary>
        private static void PlayerProfileBase_OnExperienceChanged(int val)
        {
            playerData.Level = playerProfileBase.Unit.Leveling;
        }

        public static void TriggerOnEquipItemEvent(EquipmentProfileBase equipment)
        {
            OnEquipItem?.Invoke(equipment);
        }
        
        private static void PlayerProfileBase_OnLevelChanged(int prev, int level)
        {
            // Raised by the avatar when its level changes. The handler updates the model's
            // leveling, grants rewards for the levels just crossed, notifies listeners and saves.
            playerData.Level = playerProfileBase.Unit.Leveling;
            // The count is never reset here (the level-up screen clears it); only the levels just
            // gained are rewarded.
            int shownLevels = gainedLevels + (level - prev);
            // gainedLevels is narrowed to this change alone so that GenerateLevelUpRewards rolls
            // once per new level, and the running total is restored afterwards. Example: 1 level
            // still counted and a jump from 4 to 6 gives shownLevels 3, two reward rolls, then
            // gainedLevels 3.
            gainedLevels = level - prev;
            GenerateLevelUpRewards();
            gainedLevels = shownLevels;
            
            // AddRewards runs before OnLevelChanged is raised, and Save runs last.
            GetPlayerAvatar().AddRewards(lastLevelUpRewards);
            
            OnLevelChanged?.Invoke(prev, level);
            
            Save();
        }

        /// <summary>
        /// Deletes a daily quest's saved record when its EndDateTime parses, that end falls on an
        /// earlier calendar day than the server date, and today is the quest's configured weekday.
        /// Without a record, ActivateQuest no longer refuses the quest. Records with a missing
        /// profile or no parsable end date stay, and activeQuests is not touched.
        /// </summary>
        public static bool ReactivateDailyQuests()
        {
            bool result = false;

            for (int i = 0; i < playerData.Quests.Count; i++)
            {
                var propertyQuest = playerData.Quests[i];
                var quest = EntityProfilesDb.GetProfile(propertyQuest.QuestId) as QuestProfileBase;

                if (quest != null
                    && quest.Model.Category == QuestCategories.Daily
                    && DateTime.TryParse(propertyQuest.EndDateTime, out DateTime date)
                    && PlayFabLogin.ServerDateTime.Date > date.Date
                    
                    && PlayFabLogin.ServerDateTime.DayOfWeek == quest.Model.DayOfWeek)
                {
                    // Stepping i back after RemoveAt makes the next record, which has moved into
                    // slot i, get checked instead of skipped.
                    playerData.Quests.RemoveAt(i);
                    i--;
                    result = true;
                }
            }

            return result;
        }
        
        /// <summary>
        /// Activates with force, so an existing record is replaced and CanActivate is ignored. It
        /// then resets the dialogs and stamps AddDailyIndex with today's weekday number (Sunday is
        /// 0), which lets TryCancelDailyQuest keep the quest on that weekday.
        /// </summary>
        public static void ForceActivateDailyQuest(QuestProfileBase questProfileBase)
        {
            ActivateQuest(questProfileBase, true);
            
            CancelDialogs(questProfileBase);
            QuestProperty q = playerData.Quests.FirstOrDefault(x => x.QuestId == questProfileBase.Id);

            if (q != null) 
                q.AddDailyIndex = (int) PlayFabLogin.ServerDateTime.DayOfWeek;
        }
        
        public static void CancelDialogs(QuestProfileBase profile)
        {
            var propertyQuest = playerData.Quests.Find(x => x.QuestId == profile.Id);

            if (propertyQuest == null)
            {
                Debug.Log($"[PlayerDataManager] : Quest with id: {profile.Id} not found");
                return;
            }
            
            propertyQuest.CancelDialogs();
        }
       
        /// <summary>
        /// Cancels every daily quest that is not in Completed status and whose StartDateTime
        /// parses, unless today matches the weekday of the start or the weekday in AddDailyIndex
        /// and at most six days have passed since the start. Example: a quest started Monday 10:00
        /// survives that Monday, but on Tuesday it is cancelled unless AddDailyIndex is Tuesday. On
        /// the next Monday at 10:00, seven days have passed and it is cancelled.
        /// </summary>
        public static bool TryCancelDailyQuest()
        {
            // The daily records are copied into a list first, because CancelQuest removes entries
            // from PlayerData.Quests while the loop runs.
            var dailyQuests = PlayerData.Quests.Where(x =>
            {
                var q = EntityProfilesDb.GetProfile(x.QuestId) as QuestProfileBase;
                if (q == null) return false;
                return q.Model.Category == QuestCategories.Daily;
            }).ToList();

            bool cancelFlag = false;

            for (int i = 0; i < dailyQuests.Count; i++)
            {
                var quest = dailyQuests[i];
                var status = GetQuestStatus(quest.QuestId);
                if (status == QuestStatus.Completed) continue;
                var propertyQuest = GetQuestInfo(quest.QuestId);
                if (DateTime.TryParse(propertyQuest.StartDateTime, out DateTime date))
                {
                    if (date.DayOfWeek == PlayFabLogin.ServerDateTime.DayOfWeek)
                        if (PlayFabLogin.ServerDateTime - date <= TimeSpan.FromDays(6))
                            continue;
                    if (propertyQuest.AddDailyIndex == (int) PlayFabLogin.ServerDateTime.DayOfWeek)
                        if (PlayFabLogin.ServerDateTime - date <= TimeSpan.FromDays(6))
                            continue;
                    
                    var questProfile = EntityProfilesDb.GetProfile(quest.QuestId) as QuestProfileBase;
                    CancelQuest(questProfile);
                    
                    cancelFlag = true;
                }
            }

            return cancelFlag;
        }
        
        /// <summary>
        /// Rebuilds a runtime Quest for each saved record in Active status and restores each
        /// target's progress from the record. activeQuests is added to without being cleared first.
        /// </summary>
        public static void LoadActiveQuests()
        {
            var questProperties = PlayerData.Quests.Where(x => x.Status == QuestStatus.Active).ToList();

            foreach (var property in questProperties)
            {
                var questProfile = EntityProfilesDb.GetProfile(property.QuestId) as QuestProfileBase;
                if (questProfile != null)
                {
                    var quest = new Quest(questProfile);

                    for (int i = 0; i < quest.QuestTargets.Count; i++)
                    {
                        var target = quest.QuestTargets[i];
                        // Pads the saved progress with zeros when the quest has more targets than
                        // saved values. The inner bound is re-read as Count grows, and earlier
                        // passes have already padded up to i - 1, so each pass adds at most one
                        // zero. Example: two saved values and four targets, so i 2 and i 3 each
                        // add one.
                        if (property.CurrentProgresses.Count < i + 1)
                        {
                            for (int j = 0; j < i - property.CurrentProgresses.Count + 1; j++)
                            {
                                property.CurrentProgresses.Add(0);
                            }
                        }

                        target.CurrentProgress = property.CurrentProgresses[i];
                    }

                    activeQuests.Add(quest);
                    // Raised for each restored quest, separately from OnActivateQuest.
                    OnLoadQuest?.Invoke(quest.QuestProfile);
                }
            }
        }

        /// <summary>
        /// Creates a new saved record stamped with the current server time, adds a runtime Quest
        /// and marks the record Active. Without force it returns null when a record for the quest
        /// already exists or CanActivate is false. With force, an existing record is replaced,
        /// which discards its progress and dialog state.
        /// </summary>
        public static Quest ActivateQuest(QuestProfileBase profile, bool force = false)
        {
            if (playerData.Quests.Count > 0 && !force && playerData.Quests.Find(x => x.QuestId == profile.Id) != null)
            {
                Debug.Log($"[PlayerDataManager] : Quest with id: {profile.Id} already contains");
                return null;
            }

            if (!CheckQuestActivation(profile) && !force)
            {
                Debug.Log($"[PlayerDataManager] : Quest with id: {profile.Id} can't be activated now.");
                return null;
            }

            // A record can still exist here only on a forced call.
            QuestProperty property = playerData.Quests.Find(x => x.QuestId == profile.Id);
            
            if (property != null)
            {
                playerData.Quests.Remove(property);
            }

            QuestProperty newProperty = new QuestProperty(profile.Id)
            {
                StartDateTime = PlayFabLogin.ServerDateTime.ToString("G")
            };

            playerData.Quests.Add(newProperty);

            Quest quest = new Quest(profile);
            activeQuests.Add(quest);

            SetQuestStatus(profile.Id, QuestStatus.Active);
            
            OnActivateQuest?.Invoke(profile);
            Debug.Log($"Quest [{profile.GetLocalizedName()} is activated.]");
            
            return quest;
        }

        public static bool CheckQuestActivation(QuestProfileBase profile)
        {
            return profile.CanActivate();
        }
        
        /// <summary>
        /// Seconds from the current server time to the next server midnight; at 22:30 this is 5400.
        /// </summary>
        public static double GetDailyQuestElapsedTime()
        {
            var endDate = PlayFabLogin.ServerDateTime.AddDays(1).Date;

            return (endDate - PlayFabLogin.ServerDateTime).TotalSeconds;
        }

        /// <summary>
        /// Marks the record Completed and stamps EndDateTime, which ReactivateDailyQuests reads
        /// later. No rewards are granted here, and the runtime Quest stays in activeQuests.
        /// </summary>
        public static void CompleteQuest(QuestProfileBase profile)
        {
            QuestProperty property = playerData.Quests.Find(x => x.QuestId == profile.Id);
            if (property == null)
            {
                Debug.Log($"[PlayerDataManager] : Quest with id: {profile.Id} not found");
                return;
            }

            property.SetStatus(QuestStatus.Completed);
            property.EndDateTime = PlayFabLogin.ServerDateTime.ToString("G");

            OnCompleteQuest?.Invoke(profile);
            
            Debug.Log($"Quest [{profile.GetLocalizedName()} is completed.]");
        }

        /// <summary>
        /// Step after CompleteQuest: marks the record RewardReceived, sets AddDailyIndex to -1,
        /// rolls and grants the quest rewards (kept as the last quest rewards) and removes the
        /// runtime Quest. The saved record is kept and nothing is saved here.
        /// </summary>
        public static void CloseQuest(QuestProfileBase questProfile)
        {
            QuestProperty property = playerData.Quests.Find(x => x.QuestId == questProfile.Id);
            if (property == null)
            {
                Debug.Log($"[PlayerDataManager] : Quest with id: {questProfile.Id} not found");
                return;
            }

            property.SetStatus(QuestStatus.RewardReceived);
            property.AddDailyIndex = -1;
            
            List<Reward> rewards = GenerateQuestRewards(questProfile);
            GetPlayerAvatar().AddRewards(rewards);
            var questToRemove = ActiveQuests.Find(x=>x.QuestProfile.Id == questProfile.Id);
            if (questToRemove != null)
                ActiveQuests.Remove(questToRemove);
            Debug.Log($"Quest [{questProfile.GetLocalizedName()}] is closed.");
        }

        /// <summary>
        /// Unlike CloseQuest, this deletes the saved record, so GetQuestStatus then reports Locked
        /// and ActivateQuest accepts the quest again without force.
        /// </summary>
        public static void CancelQuest(QuestProfileBase profile)
        {
            QuestProperty property = playerData.Quests.Find(x => x.QuestId == profile.Id);
            if (property == null)
            {
                Debug.Log($"[PlayerDataManager] : Quest with id: {profile.Id} not found");
                return;
            }

            property.AddDailyIndex = -1;
            Quest quest = ActiveQuests.Find(x=>x.QuestProfile.Id == profile.Id);
            if (quest != null)
                ActiveQuests.Remove(quest);
            playerData.Quests.Remove(property);
            
            CancelDialogs(profile);
            
            OnCancelQuest?.Invoke(profile);
        }

        public static void CompleteQuestDialog(QuestProfileBase profile, DialogueOrders order)
        {
            QuestProperty property = playerData.Quests.Find(x => x.QuestId == profile.Id);
            if (property == null)
            {
                Debug.Log($"[PlayerDataManager] : Quest with id: {profile.Id} not found");
                return;
            }
            
            property.CompleteDialogue(order);
            Debug.Log($"Quest dialog [{profile.GetLocalizedName()}] order: [{order}] is completed.");
        }

        public static bool QuestDialogCompleted(QuestProfileBase profile, DialogueOrders order)
        {
            QuestProperty property = playerData.Quests.Find(x => x.QuestId == profile.Id);
            if (property == null)
            {
                Debug.Log($"[PlayerDataManager] : Quest with id: {profile.Id} not found");
                return false;
            }

            return property.IsDialogueCompleted(order);
        }
        
        /// <summary>
        /// Removes runtime quests whose Completed flag is set, leaving saved records alone. The
        /// matches are copied to a list first, because removing while enumerating activeQuests
        /// would throw.
        /// </summary>
        public static void RemoveCompletedQuests()
        {
            var completedQuests = activeQuests.Where(x => x.Completed).ToList();

            for (int i = 0; i < completedQuests.Count; i++)
            {
                activeQuests.Remove(completedQuests[i]);
            }
        }
        
        /// <summary>
        /// A quest with no saved record counts as Locked.
        /// </summary>
        public static QuestStatus GetQuestStatus(int questId)
        {
            var questProperty = playerData.Quests.Find(x => x.QuestId == questId);
            if (playerData.Quests.Find(x => x.QuestId == questId) == null)
            {
                return QuestStatus.Locked;
            }

            return questProperty.Status;
        }
        
        /// <summary>
        /// Does nothing when there is no record; unlike SetQuestTargetProgress, it never creates
        /// one.
        /// </summary>
        public static void SetQuestStatus(int questId, QuestStatus status)
        {
            QuestProperty property = playerData.Quests.Find(x => x.QuestId == questId);
            if (property == null)
            {
                return;
            }

            property.SetStatus(status);
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, or null when the quest has no record.
        /// </summary>
        public static List<int> GetQuestTargetsProgress(int questId)
        {
            QuestProperty property = playerData.Quests.Find(x => x.QuestId == questId);
            if (property == null)
            {
                return null;
            }

            return property.CurrentProgresses;
        }

        /// <summary>
        /// Creates a record from the id alone when none exists, then pads progress with zeros so
        /// questTargetId is a valid index. Example: Count 1 and questTargetId 3 give missing 3,
        /// then Count 4, and slot 3 is set.
        /// </summary>
        public static void SetQuestTargetProgress(int questId, int questTargetId, int val)
        {
            QuestProperty property = playerData.Quests.Find(x => x.QuestId == questId);
            if (property == null)
            {
                property = new QuestProperty(questId);
                playerData.Quests.Add(property);
            }
            if (property.CurrentProgresses.Count < questTargetId + 1)
            {
                int missing = questTargetId - property.CurrentProgresses.Count + 1;
                for (int i = 0; i < missing; i++)
                {
                    property.CurrentProgresses.Add(0);
                }
            }

            property.CurrentProgresses[questTargetId] = val;
        }

        public static QuestProperty GetQuestInfo(int questId)
        {
            return playerData.Quests.Find(x => x.QuestId == questId);
        }
        
        public static List<Reward> GetLastQuestRewards()
        {
            return lastQuestRewards;
        }

        //==================ARENA_STUFF=========================
        public static int GetGameProgress()
        {
            // The count of PvE victories serves as the game progress value.
            return playerData.PveVictories;
        }

        public static void IncreaseGameProgress()
        {
            // The analytics event name uses the count before the increment, so the first win sends
            // Fight_Win_0.
            MediatorUnityAnalytics.SendEvent("Fight_Win_" + GetGameProgress());
            playerData.PveVictories++;
        }

        /// <summary>
        /// An arena the model has not seen yet gets a Locked entry with zero passes, and the list
        /// is re-sorted by arena index, so this getter also changes the saved data.
        /// </summary>
        public static ArenaStatus GetArenaStatus(int arenaId)
        {
            var arenaStatus = playerData.ArenaStatuses.Find(x => x.Index == arenaId);

            if (arenaStatus == null)
            {
                arenaStatus = new ArenaStatusProperty(arenaId, ArenaStatus.Locked, 0);
                playerData.ArenaStatuses.Add(arenaStatus);
                playerData.ArenaStatuses =
                    playerData.ArenaStatuses.OrderBy(x => x.Index).ToList();
            }

            return arenaStatus.First;
        }

        /// <summary>
        /// Creates the entry if it is missing, otherwise overwrites its status. Unlocked raises
        /// OnUnlockArena. Each Passed call adds one to the pass count in Second, repeats on an
        /// already passed arena included.
        /// </summary>
        public static void SetArenaStatus(int arenaId, ArenaStatus status)
        {
            var arenaStatus = playerData.ArenaStatuses.Find(x => x.Index == arenaId);

            if (arenaStatus == null)
            {
                arenaStatus = new ArenaStatusProperty(arenaId, status, 0);
                playerData.ArenaStatuses.Add(arenaStatus);
                playerData.ArenaStatuses =
                    playerData.ArenaStatuses.OrderBy(x => x.Index).ToList();
            }
            else
            {
                arenaStatus.First = status;
            }

            if (status == ArenaStatus.Unlocked)
                OnUnlockArena?.Invoke(EntityProfilesDb.GetProfile(arenaId) as ArenaProfileBase);
            if (status == ArenaStatus.Passed)
            {
                arenaStatus.Second += 1;
            }
        }

        public static int GetArenaPassedCount(int arenaId)
        {
            var arenaStatus = playerData.ArenaStatuses.Find(x => x.Index == arenaId);

            if (arenaStatus == null)
            {
                return 0;
            }

            return arenaStatus.Second;
        }

        /// <summary>
        /// Applies a battle outcome. A win raises the chest win counter, grants the generated
        /// rewards, unlocks the next arena or the next province's first arena, and marks the arena
        /// Passed. Fail and Escape only raise PvE counters outside PvP mode. Any other result type
        /// throws; the others all clear altar statuses, raise OnEndBattle and save.
        /// </summary>
        public static void EndBattle(BattleResult result)
        {
            switch (result.resultType)
            {
                case BattleResultType.Win:
                    WinCountForChests += 1;
                    var level = GetPlayerAvatar().GetCurrentLevel();
                    // Rewards are generated before the arena is marked Passed below, so a first
                    // win still includes the first-clear rewards.
                    GetPlayerAvatar().AddRewards(GenerateArenaRewards(result.arenaProfile, result));
                    //unlock next arena
                    ArenaProfileBase nextArena = GetNextArena(result.arenaProfile.Id);
                    // The next arena in the same province is unlocked only while still Locked, so
                    // a Passed arena keeps its status.
                    if (nextArena != null)
                    {
                        if (GetArenaStatus(nextArena.Id) == ArenaStatus.Locked)
                            SetArenaStatus(nextArena.Id, ArenaStatus.Unlocked);
                    }
                    else if (GG2WaveSpawner.ArenaMode != ArenaMode.PvP)
                    {
                        //unlock next province (a PvP duel's temporary arena is in no province and unlocks none)
                        List<ProvinceProfileBase> provinceProfiles = EntityProfilesDb.GetProfiles<ProvinceProfileBase>()
                            .OrderBy(x => x.Model.Order).ToList();
                        // Provinces are ordered by Model.Order. When the arena's province is not
                        // in the list, IndexOf returns -1 and index becomes 0.
                        ProvinceProfileBase province =
                            EntityProfilesDb.GetProfile(result.arenaProfile.Model.Province) as ProvinceProfileBase;
                        int index = provinceProfiles.IndexOf(province) + 1;
                        if (index < provinceProfiles.Count)
                        {
                            var nextProvince = provinceProfiles[index];
                            // The province unlock is announced only when the next province has at
                            // least one arena; its first arena is then set Unlocked.
                            if (nextProvince.GetArenas() != null && nextProvince.GetArenas().Count > 0)
                            {
                                nextArena = nextProvince.GetArenas()[0];
                                SetArenaStatus(nextArena.Id, ArenaStatus.Unlocked);
                                OnUnlockProvince?.Invoke(nextProvince);
                            }
                        }
                    }

                    // This also adds one to the arena's pass count, which GetCurrentArenaMode
                    // reads to choose the next mode.
                    SetArenaStatus(result.arenaProfile.Id, ArenaStatus.Passed);
                    if (GG2WaveSpawner.ArenaMode != ArenaMode.PvP)
                    {
                        IncreaseGameProgress();
                    }

                    break;
                case BattleResultType.Fail:
                    if (GG2WaveSpawner.ArenaMode != ArenaMode.PvP)
                        playerData.PveFails++;
                    break;
                case BattleResultType.Escape:
                    if (GG2WaveSpawner.ArenaMode != ArenaMode.PvP)
                        playerData.PveEscapes++;
                    break;
                default: throw new ArgumentOutOfRangeException();
            }
            
            // Altar activations are cleared after every battle outcome handled above.
            PlayerData.AltarStatusProperties.Clear();
            
            OnEndBattle?.Invoke(result);
            
            Save();
        }

        /// <summary>
        /// Arena order comes from the province's Cities id list. Returns null for the last city,
        /// for an id not in the list, or when the arena or province profile is missing.
        /// </summary>
        public static ArenaProfileBase GetNextArena(int arenaId)
        {
            ArenaProfileBase currentArena = EntityProfilesDb.GetProfile(arenaId) as ArenaProfileBase;
            if (currentArena != null)
            {
                ProvinceProfileBase province =
                    EntityProfilesDb.GetProfile(currentArena.Model.Province) as ProvinceProfileBase;
                if (province != null)
                {
                    List<int> cityIds = province.Model.Cities;
                    int currentCityIndex = cityIds.IndexOf(arenaId);

                    if (currentCityIndex >= 0 && currentCityIndex < cityIds.Count - 1)
                    {
                        return EntityProfilesDb.GetProfile(cityIds[currentCityIndex + 1]) as ArenaProfileBase;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Mirror of GetNextArena; returns null for the first city or an id not in the list.
        /// </summary>
        public static ArenaProfileBase GetPreviousArena(int arenaId)
        {
            ArenaProfileBase currentArena = EntityProfilesDb.GetProfile(arenaId) as ArenaProfileBase;
            if (currentArena != null)
            {
                ProvinceProfileBase province =
                    EntityProfilesDb.GetProfile(currentArena.Model.Province) as ProvinceProfileBase;
                if (province != null)
                {
                    List<int> cityIds = province.Model.Cities;
                    int currentCityIndex = cityIds.IndexOf(arenaId);

                    if (currentCityIndex > 0)
                    {
                        return EntityProfilesDb.GetProfile(cityIds[currentCityIndex - 1]) as ArenaProfileBase;
                    }
                }
            }

            return null;
        }
        
        public static List<Reward> GetLastArenaRewards()
        {
            return lastArenaRewards;
        }

        /// <summary>
        /// Picks the mode for the coming run from the pass count of
        /// StaticBattleGenerator.CurrentArena (not the arena argument). pass is that count plus
        /// one. Modes are scanned from the last down to index 1, and the first whose Stage divides
        /// pass and is at most pass wins; otherwise Modes[0]. Example: Stages 1, 3, 5 and two
        /// earlier passes give pass 3, so Stage 5 fails and Stage 3 is chosen.
        /// </summary>
        public static ModesComponent GetCurrentArenaMode(ArenaProfileBase arena)
        {
            if (arena.Model.Modes.Count == 0)
            {
                return new ModesComponent();
            }

            int pass = GetArenaPassedCount(StaticBattleGenerator.CurrentArena.Id) + 1;
            if (pass > 0)
            {
                for (int i = arena.Model.Modes.Count - 1; i > 0; i--)
                {
                    ModesComponent mode = arena.Model.Modes[i];
                    if (pass >= mode.Stage && pass % mode.Stage == 0)
                    {
                        return mode;
                    }
                }
            }

            return arena.Model.Modes[0];
        }
        
        //==================QUEST_STUFF=========================
        
        public static List<Reward> GetPossibleQuestRewards(QuestProfileBase profile)
        {
            // Preview of a quest's rewards at the current level, with the true flag used for
            // previews, merged by entity id. It is empty when the profile gives none.
            List<Reward> result = new List<Reward>();
            var rewards = profile.GetRewards(GetPlayerAvatar().GetCurrentLevel(), true);
            if (rewards != null)
                SumRewards(result, rewards);
            return result;
        }

        public static List<Reward> GenerateQuestRewards(QuestProfileBase profile)
        {
            // Unity's bool conversion treats a destroyed profile as false too. The rolled list is
            // stored as the last quest rewards and returned as the same object.
            if (profile)
            {
                lastQuestRewards = profile.GetRewards(GetPlayerAvatar().GetCurrentLevel(), false);
                
                return lastQuestRewards;
            }

            return null;
        }

        public static void ClearLastQuestRewards()
        {
            // The list is cleared in place, so a list that GenerateQuestRewards returned earlier
            // is emptied as well, being the same object.
            lastQuestRewards.Clear();
        }

        public static List<Reward> GetQuestDropReward(QuestProfileBase profile, BattleResult battleResult)
        {
            // Rolls the quest's own drops for the arena and the mobs killed in the battle; null
            // for a missing profile.
            if (profile)
            {
                return profile.GenerateDrop(GetPlayerAvatar().GetCurrentLevel(), battleResult.arenaProfile,
                    battleResult.killedMobs);
            }

            return null;
        }

        /// <summary>
        /// Collects extra mobs for active quests that apply to all arenas or list this arena. A mob
        /// id with no MobProfileBase adds a null entry, and a mob named by several quests appears
        /// once per quest.
        /// </summary>
        public static List<MobProfileBase> GetQuestsMobs(ArenaProfileBase arenaProfile)
        {
            List<MobProfileBase> result = new List<MobProfileBase>();

            for (int i = 0; i < activeQuests.Count; i++)
            {
                var quest = activeQuests[i].QuestProfile;

                if (quest.Model.QuestSpawn.ArenaRule != QuestSpawnArenaRules.AllArenas &&
                    !quest.Model.QuestSpawn.ConcreteArenas.Contains(arenaProfile.Id))
                    continue;

                foreach (var spawnMobId in quest.Model.QuestSpawn.ConcreteMobs)
                {
                    var profile = EntityProfilesDb.GetProfile(spawnMobId) as MobProfileBase;
                    result.Add(profile);
                }
            }

            return result;
        }

        //================REWARDS STUFF====================
        public static void SumRewards(List<Reward> a, List<Reward> b)
        {
            // Merges each reward of b into a by EntityId, in order.
            foreach (var reward in b)
            {
                SumRewards(a, reward);
            }
        }

        /// <summary>
        /// Adds the amount to the first reward in a with the same EntityId; otherwise appends the
        /// reward object itself, so a later merge into it also changes the object the source list
        /// holds. Example: a holds id 7 with amount 10; adding id 7 with amount 5 makes it 15.
        /// </summary>
        public static void SumRewards(List<Reward> a, Reward reward)
        {
            var foundReward = a.Find(x => x.EntityId == reward.EntityId);

            if (foundReward != null)
                foundReward.Amount += reward.Amount;
            else
                a.Add(reward);
        }

        /// <summary>
        /// Preview, with the last flag true, of what an arena can give: first-clear rewards unless
        /// already Passed, the repeatable arena rewards, and each possible mob's rewards at the
        /// current level. GetArenaStatus may add a Locked entry for an arena not seen before.
        /// </summary>
        public static List<Reward> GetPossibleArenaRewards(ArenaProfileBase arena)
        {
            if (arena)
            {
                List<Reward> result = new List<Reward>();

                if (GetArenaStatus(arena.Id) != ArenaStatus.Passed)
                {
                    var rewards = arena.GetRewards(true, GetPlayerAvatar().GetCurrentLevel(), true);
                    SumRewards(result, rewards);
                }

                List<Reward> bonusRewards = arena.GetRewards(false, GetPlayerAvatar().GetCurrentLevel(), true);
                SumRewards(result, bonusRewards);

                List<MobProfileBase> possibleMobs = arena.GetPossibleMobs(GetPlayerAvatar().GetCurrentLevel());
                foreach (var mob in possibleMobs)
                {
                    var rewards = mob.GetRewards(GetPlayerAvatar().GetCurrentLevel(), true);
                    SumRewards(result, rewards);
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Grants the list and keeps it as the list GetLastArenaRewards returns; AddPvPDailyReward
        /// below does the same.
        /// </summary>
        public static void AddPvPGroupReward(List<Reward> rewards)
        {
            GetPlayerAvatar().AddRewards(rewards);
            lastArenaRewards = rewards;
        }

        public static void AddPvPDailyReward(List<Reward> rewards)
        {
            GetPlayerAvatar().AddRewards(rewards);
            lastArenaRewards = rewards;
        }

        /// <summary>
        /// Rolls the real battle rewards, with the false flag, in this order: first-clear rewards
        /// while the arena is not yet Passed, repeatable arena rewards, each killed mob's rewards,
        /// a soft-currency bonus from the mode, and outside PvP arenas every active quest's drops.
        /// All are merged by entity id and kept as the last arena rewards.
        /// </summary>
        public static List<Reward> GenerateArenaRewards(ArenaProfileBase arena, BattleResult battleResult)
        {
            if (arena)
            {
                List<Reward> result = new List<Reward>();
                if (GetArenaStatus(arena.Id) != ArenaStatus.Passed)
                {
                    var rewards = arena.GetRewards(true, GetPlayerAvatar().GetCurrentLevel(), false);
                    SumRewards(result, rewards);
                }

                var firstModes = arena.GetRewards(false, GetPlayerAvatar().GetCurrentLevel(), false);
                SumRewards(result, firstModes);

                foreach (var mob in battleResult.killedMobs)
                {
                    var rewards = mob.GetRewards(GetPlayerAvatar().GetCurrentLevel(), false);
                    SumRewards(result, rewards);                    
                }
                
                var modeConfig = GetCurrentArenaMode(arena);
                // The bonus is customCounter times the mode's CurrencyModifier, cast to int, which
                // truncates toward zero: 7 times 1.5 gives 10. First throws when no currency
                // profile is Soft.
                if (modeConfig != null && battleResult.customCounter > 0)
                {
                    var currency = EntityProfilesDb.GetProfiles<CurrencyProfile>().First(x => x.Currency.CurrencyType == Currency.Soft);
                    var amount = (int)(battleResult.customCounter * modeConfig.CurrencyModifier);
                    var rewardModel = new CurrencyReward(currency.Id, amount);
                    SumRewards(result, rewardModel);
                }

                // PvP is judged here by the battle's arenaType, while EndBattle uses the global
                // ArenaMode.
                if (battleResult.arenaType != ArenaType.Pvp)
                {
                    foreach (Quest quest in ActiveQuests)
                    {
                        var rewards = quest.QuestProfile.GenerateDrop(GetPlayerAvatar().GetCurrentLevel(), battleResult.arenaProfile, battleResult.killedMobs);
                        SumRewards(result, rewards);
                    }
                }

                lastArenaRewards = result;
                return result;
            }

            return null;
        }

        /// <summary>
        /// Rolls the LevelUpReward profile once per level in gainedLevels and merges the results.
        /// Every roll uses the current level, not each level passed through, and a zero or negative
        /// count gives an empty list.
        /// </summary>
        public static List<Reward> GenerateLevelUpRewards()
        {
            var rewardsDb = EntityProfilesDb.GetProfile("LevelUpReward") as RewardProfileBase;
            lastLevelUpRewards = new List<Reward>();
            
            for (int i = 0; i < gainedLevels; i++)
            {
                SumRewards(lastLevelUpRewards, rewardsDb.GetReward(GetPlayerAvatar().GetCurrentLevel(), false));   
            }

            return lastLevelUpRewards;
        }

        /// <summary>
        /// Rolls the reward profile the chest refers to at the player's current level and keeps the
        /// result as the last chest rewards.
        /// </summary>
        public static List<Reward> GenerateChestRewards(ChestProfile profile)
        {
            lastChestRewards = new List<Reward>();
            var rewardsProfile = EntityProfilesDb.GetProfile(profile.Chest.Reward) as RewardProfileBase;
            
            lastChestRewards = rewardsProfile.GetReward(GetPlayerAvatar().GetCurrentLevel(), false);

            return lastChestRewards;
        }

        /// <summary>
        /// For each marathon that CheckMarathon reports claimable, rolls the reward profile at the
        /// current progress index and merges it into the shared list. The list is cleared in place,
        /// so lists this method returned earlier change too. CheckMarathon may reset progress to 0
        /// before the index is read. Progress is advanced only by AddMarathonProgress.
        /// </summary>
        public static List<Reward> GenerateMarathonRewards()
        {
            lastMarathonRewards.Clear();

            MarathonProfile[] marathons = EntityProfilesDb.GetProfiles<MarathonProfile>();

            foreach (var marathon in marathons)
            {
                if (CheckMarathon(marathon))
                {
                    var progress = GetMarathonProgress(marathon);
                    
                    // The index is the number of steps already taken, so a marathon with no steps
                    // uses Rewards[0].
                    var rewardsProfile = EntityProfilesDb.GetProfile(marathon.Model.Rewards[progress]) as RewardProfileBase;
                    if (rewardsProfile != null)
                    {
                        var rewards = rewardsProfile.GetReward(GetPlayerAvatar().GetCurrentLevel(), false);
                        if (rewards != null && rewards.Count > 0)
                        {
                            SumRewards(lastMarathonRewards, rewards);
                        }
                    }
                }
            }

            return lastMarathonRewards;
        }
        
        public static List<Reward> GetLastMarathonRewards()
        {
            return lastMarathonRewards;
        }

        public static List<Reward> GetLastLevelUpReward()
        {
            return lastLevelUpRewards;
        }

        public static List<Reward> GetLastChestRewards()
        {
            return lastChestRewards;
        }

        /// <summary>
        /// OnStartTraining is raised only for a non-empty upgrade set, and before the model is
        /// updated.
        /// </summary>
        public static void SetStatsUpgrades(StatsUpgradesProperty upgrades)
        {
            if (upgrades != null && upgrades.StatsToUpgrade.Count > 0)
            {
                OnStartTraining?.Invoke();
            }

            playerData.StatUpgrades = upgrades;
        }

        public static StatsUpgradesProperty GetStatsUpgrade()
        {
            return playerData.StatUpgrades;
        }

        /// <summary>
        /// Finishes stat training whose end time has passed and returns true only in that case. A
        /// missing record, end time or upgrade list, or an empty list, means no training is
        /// running.
        /// </summary>
        public static bool CheckTrainingStatus()
        {
            if (playerData?.StatUpgrades == null) return false;
            if (string.IsNullOrEmpty(playerData.StatUpgrades.EndUpgradeDateTime)) return false;
            if (playerData.StatUpgrades.StatsToUpgrade == null) return false;
            if (playerData.StatUpgrades.StatsToUpgrade.Count == 0) return false;

            DateTime endUpgradeDateTime = DateTime.Parse(playerData.StatUpgrades.EndUpgradeDateTime);
            if (endUpgradeDateTime > PlayFabLogin.ServerDateTime) return false;

            EndStatTraining(false);
            return true;
        }

        /// <summary>
        /// Applies each queued upgrade (stat in First, amount in Second) to the avatar, then clears
        /// the queue and end time, raises OnEndTraining with force and saves. An empty queue does
        /// nothing. It uses playerProfileBase directly, so GetPlayerAvatar must have assigned it.
        /// </summary>
        public static void EndStatTraining(bool force)
        {
            var upgredes = GetStatsUpgrade();

            if (upgredes.StatsToUpgrade.Count > 0)
            {
                foreach (var stat in upgredes.StatsToUpgrade)
                {
                    playerProfileBase.ModifyStatValue(stat.First, stat.Second);
                }

                upgredes.StatsToUpgrade.Clear();
                playerData.StatUpgrades.EndUpgradeDateTime = String.Empty;
                OnEndTraining?.Invoke(force);
                Save();
            }
        }

        /// <summary>
        /// Seconds until training ends, negative once it is overdue, and -1 when no training is
        /// set.
        /// </summary>
        public static double GetStatTrainigElapsedTime()
        {
            if (playerData.StatUpgrades == null)
                return -1;

            if (string.IsNullOrEmpty(playerData.StatUpgrades.EndUpgradeDateTime))
                return -1;

            if (playerData.StatUpgrades.StatsToUpgrade == null) return -1;
            if (playerData.StatUpgrades.StatsToUpgrade.Count == 0) return -1;

            DateTime endUpgradeDateTime = DateTime.Parse(playerData.StatUpgrades.EndUpgradeDateTime);
            return (endUpgradeDateTime - PlayFabLogin.ServerDateTime).TotalSeconds;
        }

        /// <summary>
        /// Training length in seconds from the avatar's upgrade price; the null-conditional chain
        /// turns a missing price into 0. Example: 15 minutes gives 900.
        /// </summary>
        public static int GetStatTrainingTime()
        {
            int? minutes = PlayerDataManager.GetPlayerAvatar().GetStatsUpgradePrice()?.TimeToUpgradeInMinutes;
            int? seconds = minutes * 60;
            return seconds ?? 0;
        }

        public PriceProperty GetStatTrainingPrice()
        {
            return GetPlayerAvatar().GetStatsUpgradePrice()?.Price;
        }

        //==================CURRENCY_STUFF======================

        public static void AddCurrency(Currency currency, int amount)
        {
            GetPlayerAvatar().Avatar.Wallet.AddCurrency(currency, amount);
            // The event carries the new balance, not the amount added; RemoveCurrency does the
            // same.
            OnChangeCurrencyAmount?.Invoke(currency, GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(currency));
        }

        public static void RemoveCurrency(Currency currency, int amount)
        {
            GetPlayerAvatar().Avatar.Wallet.RemoveCurrency(currency, amount);
            OnChangeCurrencyAmount?.Invoke(currency, GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(currency));
        }

        public static int GetCurrency(Currency currency)
        {
            return GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(currency);
        }

        //==================SHOP_STUFF==========================

        public static IAPProfile GetStarterPackInSpecial(int tier)
        {
            // Returns the first starter pack of the given tier, in profile database order, whose
            // level range includes the current level and that is not used up; null if none.
            int level = GetPlayerAvatar().GetCurrentLevel();

            var starterPacks = EntityProfilesDb.GetProfiles<IAPProfile>()
                .Where(p => p.AipModel.OfferType == OfferType.StarterPack && p.InLevelRange(level) && tier == p.AipModel.Tier).ToList();
            foreach (IAPProfile starterPack in starterPacks)
            {
                if (!IsPurchased(starterPack))
                    return starterPack;
            }

            return null;
        }

        public static List<IAPProfile> GetStarterPackInShop()
        {
            // Unlike GetStarterPackInSpecial, this ignores level and tier.
            var starterPacks = EntityProfilesDb.GetProfiles<IAPProfile>()
                .Where(p => p.AipModel.OfferType == OfferType.StarterPack && !IsPurchased(p)).ToList();

            return starterPacks;
        }
        
        public static List<IAPProfile> GetCurrencyIap()
        {
            var currencyIaps = EntityProfilesDb.GetProfiles<IAPProfile>()
                .Where(p => p.AipModel.OfferType == OfferType.Currency).ToList();

            return currencyIaps;
        }

        /// <summary>
        /// Only starter packs are recorded, and the id is added once per purchase, so one pack can
        /// appear several times.
        /// </summary>
        public static void Purchase(IAPProfile profile)
        {
            if (profile.AipModel.OfferType == OfferType.StarterPack)
            {
                PurchasedStarterPack.Add(profile.Id);
            }
        }
        
        /// <summary>
        /// CountForUser -1 means the pack is never reported as purchased. Otherwise it counts as
        /// purchased once its id appears at least CountForUser times; with a limit of 2 and one
        /// recorded purchase it is still available.
        /// </summary>
        public static bool IsPurchased(IAPProfile profile)
        {
            if (profile.AipModel.CountForUser == -1)
                return false;
            return PurchasedStarterPack.FindAll(p => p == profile.Id).Count >= profile.AipModel.CountForUser;
        }

        //================FUNCTIONAL_METHODS================

        public static List<QuestProfileBase> GetItemRelatedQuests(ItemProfileBase item)
        {
            // Lists each active, not yet completed quest with an EquipItem or UseItem target whose
            // item id (QuestTargetProperty.First) is this item, once per quest.
            List<QuestProfileBase> result = new List<QuestProfileBase>();
            for (int i = 0; i < activeQuests.Count; i++)
            {
                Quest quest = activeQuests[i];
                if (quest.Completed)
                {
                    continue;
                }

                for (int j = 0; j < quest.QuestProfile.Model.Targets.Count; j++)
                {
                    QuestTargetComponent target = quest.QuestProfile.Model.Targets[j];
                    if (target.Action == QuestActionCategories.EquipItem || target.Action == QuestActionCategories.UseItem)
                    {
                        if (target.QuestTargetProperty.First == item.Id)
                        {
                            if (!result.Contains(quest.QuestProfile))
                                result.Add(quest.QuestProfile);
                        }
                    }
                }
            }

            return result;
        }
        
        //============CHEST_STUFF=================
        
        public static void SetOpenChestTime(ChestProfile profile, bool force)
        {
            // Starts a chest's cooldown: the ready time is server now plus OpeningCooldown
            // seconds, stored as text in the general long format. Second is set true while it
            // cools down. The force flag only selects which event is raised.
            DateTime nextOpeningTime = PlayFabLogin.ServerDateTime + TimeSpan.FromSeconds(profile.Chest.OpeningCooldown);
            var property = PlayerData.ChestStatuses.Find(x=>x.Index == profile.Id);
            if (property != null)
            {
                property.First = nextOpeningTime.ToString("G");
                property.Second = true;
            }
            else
            {
                property = new ChestStatusProperty(profile.Id, nextOpeningTime.ToString("G"), true);
                PlayerData.ChestStatuses.Add(property);
            }

            if (force)
            {
                OnForceOpenChest?.Invoke(profile);
            }
            else
            {
                OnOpenChest?.Invoke(profile);
            }
        }

        public static bool ChestOpened(ChestProfile profile)
        {
            // Returns the stored flag, clearing it first once the stored time has been reached; a
            // chest with no entry returns true. Example: a time 30 seconds ahead returns true, and
            // at 0 seconds or less the flag is cleared and false is returned.
            var property = PlayerData.ChestStatuses.Find(x => x.Index == profile.Id);
            if (property != null)
            {
                var date = DateTime.Parse(property.First);
                double seconds = (date - PlayFabLogin.ServerDateTime).TotalSeconds;
                if (seconds <= 0.0)
                {
                    property.Second = false;
                }
                return property.Second;
            }
            return true;
        }


        public static DateTime GetOpenChestDateTime()
        {
            // The earliest chest still cooling down, as local time (MinValue when there is none).
            DateTime dateTime = DateTime.MaxValue;
            foreach (var chestStatus in PlayerData.ChestStatuses)
            {
                var date = DateTime.Parse(chestStatus.First);
                if (date < dateTime && date > PlayFabLogin.ServerDateTime)
                    dateTime = date;
            }

            // Device and server clocks can differ, so the remaining server-side interval is added
            // to the device's DateTime.Now instead of returning the server time.
            return dateTime == DateTime.MaxValue ? DateTime.MinValue : DateTime.Now.AddSeconds((dateTime - PlayFabLogin.ServerDateTime).TotalSeconds);
        }

        /// <summary>
        /// Seconds until the chest's stored time, negative once passed (the flag is then cleared as
        /// in ChestOpened); 0 for a chest with no entry.
        /// </summary>
        public static double GetOpenChestElapsedTime(ChestProfile profile)
        {
            var property = PlayerData.ChestStatuses.Find(x => x.Index == profile.Id);
            if (property != null)
            {
                var date = DateTime.Parse(property.First);
                double seconds = (date - PlayFabLogin.ServerDateTime).TotalSeconds;
                if (seconds <= 0.0)
                {
                    property.Second = false;
                }
                return seconds;

            }
            return 0.0;
        }
        
        //============TOTEM_STUFF==================

        public static void ActivateTotem(TotemProfile profile)
        {
            // Activations stack: each call adds EffectTime, truncated to int, to the remaining
            // uses, creating the entry at 0 first. Example: 3 uses left and EffectTime 5 give 8.
            var property = PlayerData.TotemStatuses.Find(x => x.First == profile.Id);

            if (property == null)
            {
                property = new TotemStatusProperty(profile.Id, 0);
                PlayerData.TotemStatuses.Add(property);
            }
            
            property.Second += (int)profile.Totem.EffectTime;
            OnSetTotem?.Invoke(profile);
        }

        /// <summary>
        /// Uses one activation; OnEndTotem is raised only on the step that reaches exactly 0.
        /// </summary>
        public static void TriggerTotemUsage(TotemProfile profile)
        {
            var property = PlayerData.TotemStatuses.Find(x => x.First == profile.Id);

            if (property != null)
            {
                property.Second -= 1;
                if (property.Second == 0)
                    OnEndTotem?.Invoke(profile);
            }
        }

        public static int GetTotemActivationsLeft(TotemProfile profile)
        {
            var property = PlayerData.TotemStatuses.Find(x => x.First == profile.Id);

            return property?.Second ?? 0;
        }

        /// <summary>
        /// Entries with at least one use left; entries at zero stay stored.
        /// </summary>
        public static List<TotemStatusProperty> GetActiveTotems()
        {
            var result = PlayerData.TotemStatuses.Where(x => x.Second > 0).ToList();
            return result;
        }

        /// <summary>
        /// Sums the stack amounts (Second) of inventory slots whose item category is Totems, which
        /// counts owned totems rather than active ones.
        /// </summary>
        public static int GetAllTotemsCount()
        {
            var totems = GetPlayerAvatar().Unit.Inventory.Inventory.Where(x =>
                x.First.GetItemProfile().Item.ItemCategories.First == ItemCategories.Totems);

            int result = 0;

            foreach (var totem in totems)
            {
                result += totem.Second;
            }

            return result;
        }
        
        public static int GetTotemsCount(TotemProfile profile)
        {
            var count = GetPlayerAvatar().Unit.Inventory.GetItemSlot(profile);

            // Amount held in this totem's inventory slot, or 0 without a slot.
            return count?.Second ?? 0;
        }

        public static int GetTotemUsagesLeft(TotemStatusProperty totemStatusProperty)
        {
            return totemStatusProperty.Second;
        }

        public static bool IsTotemActive(TotemProfile profile)
        {
            var property = PlayerData.TotemStatuses.Find(x => x.First == profile.Id);

            return property != null && GetTotemUsagesLeft(property) > 0;
        }

        /// <summary>
        /// Unity's float Random.Range includes both ends, so a roll equal to ActivationChance
        /// succeeds; a chance of 0.25 succeeds about one time in four. Success sets the altar
        /// status and raises OnSetAltar, failure raises OnFailedSetAltar.
        /// </summary>
        public static bool TryActivateAltar(TotemProfile profile)
        {
            float resultChance = UnityEngine.Random.Range(0f, 1f);
            if (resultChance <= profile.Totem.ActivationChance)
            {
                SetAltarStatus(profile, true);
                OnSetAltar?.Invoke(profile);
                return true;
            }

            OnFailedSetAltar?.Invoke(profile);
            
            return false;
        }

        /// <summary>
        /// Updates an existing entry or adds one; EndBattle clears them all after every handled
        /// battle.
        /// </summary>
        public static void SetAltarStatus(TotemProfile profile, bool statusValue)
        {
            var property = PlayerData.AltarStatusProperties.Find(x => x.First == profile.Id);
            if (property != null)
            {
                property.Second = statusValue;
                return;
            }

            PlayerData.AltarStatusProperties.Add(new AltarStatusProperty(profile.Id, statusValue));
        }
        
        public static List<AltarStatusProperty> GetAltarStatuses()
        {
            return PlayerData.AltarStatusProperties;
        }

        /// <summary>
        /// An altar with no entry counts as inactive.
        /// </summary>
        public static bool GetAltarStatus(TotemProfile profile)
        {
            var property = GetAltarStatuses().Find(x => x.First == profile.Id);
            if (property != null)
            {
                return property.Second;
            }

            return false;
        }

        /// <summary>
        /// Considers currency IAPs whose reward, rolled at level 1, has a currency-category entry
        /// of this currency. Among them it picks the one whose first reward amount is the smallest
        /// above amountToFind. If none exceeds it, the first fitting IAP is returned; null when
        /// none fit.
        /// </summary>
        public static IAPProfile GetFittingIap(Currency currency, int amountToFind)
        {
            var iaps = GetCurrencyIap();
            var fittingIaps = iaps.Where(x =>
                    ((EntityProfilesDb.GetProfile(((EntityProfilesDb.GetProfile(x.AipModel.RewardProfileId) as RewardProfileBase).GetReward(1, false).Find((Reward y) => y.Category == BonusCategories.Currency) as CurrencyReward).EntityId) as CurrencyProfile).Currency.CurrencyType ==
                     currency))
                .ToList();
            if (fittingIaps.Count < 1)
            {
                return null;
            }

            // Example: amounts 100, 500, 1200 and amountToFind 300. The start is 100, 500 replaces
            // it because 100 does not exceed 300, and 1200 does not because 500 is smaller and
            // already exceeds it, so 500 is the result.
            var resultIap = fittingIaps[0];
            foreach (var iap in fittingIaps)
            {
                var currentValue = (EntityProfilesDb.GetProfile(iap.AipModel.RewardProfileId) as RewardProfileBase).GetReward(1, false)[0].Amount;
                var resultValue = (EntityProfilesDb.GetProfile(resultIap.AipModel.RewardProfileId) as RewardProfileBase).GetReward(1, false)[0].Amount;
                // Picks the smallest pack that covers more than amountToFind.
                if (currentValue > amountToFind && (currentValue < resultValue || resultValue <= amountToFind))
                {
                    resultIap = iap;
                }
            }

            return resultIap;
        }

        /// <summary>
        /// Same filter as GetFittingIap; returns the fitting IAP whose first rolled reward amount
        /// is largest, keeping the earliest one on ties.
        /// </summary>
        public static IAPProfile GetMostCapableIap(Currency currency)
        {
            var iaps = GetCurrencyIap();
            var fittingIaps = iaps.Where(x =>
                ((EntityProfilesDb.GetProfile(((EntityProfilesDb.GetProfile(x.AipModel.RewardProfileId) as RewardProfileBase).GetReward(1, false)
                       .Find((Reward y) => y.Category == BonusCategories.Currency) as CurrencyReward).EntityId)
                    as CurrencyProfile).Currency.CurrencyType ==
                currency)).ToList();
            if (fittingIaps.Count < 1)
            {
                return null;
            }

            var resultIap = fittingIaps[0];
            foreach (var iap in fittingIaps)
            {
                var currentValue = (EntityProfilesDb.GetProfile(iap.AipModel.RewardProfileId) as RewardProfileBase).GetReward(1, false)[0].Amount;
                var resultValue = (EntityProfilesDb.GetProfile(resultIap.AipModel.RewardProfileId) as RewardProfileBase).GetReward(1, false)[0].Amount;
                if (currentValue > resultValue)
                {
                    resultIap = iap;
                }
            }

            return resultIap;
        }

        /// <summary>
        /// Adds to the avatar's inventory and flags equipment as new. An auto-activating totem has
        /// one unit taken back out at once to activate it, followed by a save. OnAddItem still
        /// reports the full amount.
        /// </summary>
        public static void AddItem(ItemProfileBase item, int amount)
        {
            var itemInfo = new ItemInfoProperty(item.Id);
            GetPlayerAvatar().Unit.Inventory.AddItem(itemInfo, amount);
            if (item as EquipmentProfileBase != null)
                SetNewEquipment(item.Id);
            
            if (item as TotemProfile && (item as TotemProfile).Totem.AutoActivation)
            {
                GetPlayerAvatar().Unit.Inventory.RemoveItem(itemInfo, 1);
                ActivateTotem(item as TotemProfile);
                Save();
            }

            OnAddItem?.Invoke(item, amount);
        }

        public static void RemoveItem(ItemProfileBase item, int amount)
        {
            GetPlayerAvatar().Unit.Inventory.RemoveItem(new ItemInfoProperty(item.Id), amount);
            // The new flag is cleared on any removal, whatever amount remains.
            if (item as EquipmentProfileBase != null)
                UnsetNewEquipment(item.Id);
            OnRemoveItem?.Invoke(item, amount);
        }

        public static void TriggerBuyItemEvent(ItemProfileBase profileBase, int amount)
        {
            OnBuyItem?.Invoke(profileBase, amount);
        }

        /// <summary>
        /// NewEquipment holds each id at most once, and the event is raised only when the list
        /// actually changes; UnsetNewEquipment follows the same rule.
        /// </summary>
        public static void SetNewEquipment(int profileId)
        {
            if (!PlayerData.NewEquipment.Contains(profileId))
            {
                PlayerData.NewEquipment.Add(profileId);
                OnSetNewEquipment?.Invoke(profileId);
            }
        }

        public static void UnsetNewEquipment(int profileId)
        {
            if (PlayerData.NewEquipment.Contains(profileId))
            {
                PlayerData.NewEquipment.Remove(profileId);
                OnUnsetNewEquipment?.Invoke(profileId);
            }
        }

        /// <summary>
        /// Advances a marathon one step and stamps the time. Once progress reaches the number of
        /// reward steps, further calls change nothing; a missing entry is created at 0 first.
        /// </summary>
        public static void AddMarathonProgress(MarathonProfile profile)
        {
            var property = PlayerData.MarathonStatusProperties.Find(x => x.Index == profile.Id);

            if (property == null)
            {
                property = new MarathonStatusProperty(profile.Id, PlayFabLogin.ServerDateTime.ToString("G"), 0);
                playerData.MarathonStatusProperties.Add(property);
            }

            if (property.Second >= profile.Model.Rewards.Count) return;

            property.First = PlayFabLogin.ServerDateTime.ToString("G");
            property.Second++;
        }

        /// <summary>
        /// Creates a zeroed entry for a marathon not seen before, so this getter also changes the
        /// saved model.
        /// </summary>
        public static MarathonStatusProperty GetMarathonStatus(MarathonProfile profile)
        {
            var property = PlayerData.MarathonStatusProperties.Find(x => x.Index == profile.Id);

            if (property == null)
            {
                property = new MarathonStatusProperty(profile.Id, PlayFabLogin.ServerDateTime.ToString("G"), 0);
                playerData.MarathonStatusProperties.Add(property);
            }

            return property;
        }
        
        public static int GetMarathonProgress(MarathonProfile profile)
        {
            return GetMarathonStatus(profile).Second;
        }

        /// <summary>
        /// Decides whether a marathon reward can be claimed now, and may reset progress. A finished
        /// marathon is claimable again only when it repeats and DaysOffset has passed, which resets
        /// progress to 0. For an unfinished one, a repeating marathon restarts after more than one
        /// day without progress. Progress 0 is always claimable, and otherwise a new calendar day
        /// since the last step makes it claimable.
        /// </summary>
        public static bool CheckMarathon(MarathonProfile profile)
        {
            var property = PlayerData.MarathonStatusProperties.Find(x => x.Index == profile.Id);

            if (property == null)
            {
                property = new MarathonStatusProperty(profile.Id, PlayFabLogin.ServerDateTime.ToString("G"), 0);
                playerData.MarathonStatusProperties.Add(property);
            }

            if (property.Second >= profile.Model.Rewards.Count)
            {
                if (profile.Model.Repeat)
                {
                    if (DateTime.TryParse(property.First, out DateTime date))
                    {
                        // A year change or more than DaysOffset days since the last progress resets it.
                        if (PlayFabLogin.ServerDateTime.Year > date.Year ||
                            PlayFabLogin.ServerDateTime.DayOfYear - date.DayOfYear > profile.Model.DaysOffset)
                        {
                            property.First = PlayFabLogin.ServerDateTime.ToString("G");
                            property.Second = 0;
                            return true;
                        }
                    }
                }

                return false;
            }
            else
            {
                if (profile.Model.Repeat)
                {
                    if (DateTime.TryParse(property.First, out DateTime date))
                    {
                        // Example: the last step was on day 100, so on day 102 the gap of 2
                        // exceeds 1 and a repeating marathon starts over, while on day 101 it
                        // continues.
                        if (PlayFabLogin.ServerDateTime.Year > date.Year ||
                            PlayFabLogin.ServerDateTime.DayOfYear - date.DayOfYear > 1)
                        {
                            property.First = PlayFabLogin.ServerDateTime.ToString("G");
                            property.Second = 0;
                            return true;
                        }
                    }
                }

                if (property.Second == 0)
                    return true;

                if (property.Second <= profile.Model.Rewards.Count)
                {
                    if (DateTime.TryParse(property.First, out DateTime date))
                    {
                        // A later day of the year or a later year means the next step is
                        // available; a second check on the same day returns false.
                        if (PlayFabLogin.ServerDateTime.Year > date.Year ||
                            PlayFabLogin.ServerDateTime.DayOfYear > date.DayOfYear)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Records that the news item was seen now, creating its entry if needed.
        /// </summary>
        public static void SetNewsStatus(int profileId)
        {
            var property = PlayerData.NewsStatusProperties.Find(x => x.First == profileId);

            if (property == null)
            {
                property = new NewsStatusProperty(profileId, PlayFabLogin.ServerDateTime.ToString("G"));
                PlayerData.NewsStatusProperties.Add(property);
            }

            property.Second = PlayFabLogin.ServerDateTime.ToString("G");
        }

        /// <summary>
        /// True when the last-seen date is on an earlier day of the year or in an earlier year than
        /// the server date. An item never seen gets an entry stamped now, so it reads false until
        /// the next day.
        /// </summary>
        public static bool GetNewsStatus(int profileId)
        {
            var property = PlayerData.NewsStatusProperties.Find(x => x.First == profileId);

            if (property == null)
            {
                property = new NewsStatusProperty(profileId, PlayFabLogin.ServerDateTime.ToString("G"));
                PlayerData.NewsStatusProperties.Add(property);
            }

            DateTime date = DateTime.MinValue;

            if (DateTime.TryParse(property.Second, out date))
            {
                if (date.DayOfYear < PlayFabLogin.ServerDateTime.DayOfYear || date.Year < PlayFabLogin.ServerDateTime.Year)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// The rename goes through CloudSaver; when its result callback runs, complete is invoked
        /// first and OnChangeNickName is then raised with the display name the service returned.
        /// </summary>
        public static void SetNameAccount(string newNickName, Action complete = null)
        {
            CloudSaver.SetDisplayName(newNickName, result =>
            {
                complete?.Invoke();
                OnChangeNickName?.Invoke(result.DisplayName);
            }, null);
        }
    }
}
