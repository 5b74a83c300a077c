/*
 * Holds one player's saved profile as a Unity-serializable object: identity and login times,
 * session times, friends, purchases, inventory, stats, leveling, quests, wallet, per-feature
 * status lists, and PvE and PvP counters. Most fields are private [SerializeField] members exposed
 * through plain get/set properties, so callers can replace whole lists or components. A few lists
 * are get-only, so their contents can change but the list instance cannot. The constructor stamps
 * registration and last login with the server clock and gives most collections and components
 * fresh instances. The only logic beyond storage ties PvpCurrentGroup, pvpMaxJointedGroup and
 * PvpLastDailyRewardTime together.
 */
using PrilaVo.Framework;
using PrilaVo.Framework.Data.Attributes;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.Marathons;
using PeldaTia.Framework.Data.Properties.News;
using PeldaTia.Framework.Data.Properties.Player;
using PeldaTia.Framework.Data.Properties.Stats;
using PeldaTia.Framework.Data.Properties.Totems;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace PeldaTia.Framework.Data.Models.Players
{
    [Serializable]
    public class PlayerDataModel
    {
        /// <summary>
        /// Both date fields are stored as "G"-formatted strings, the same pattern the
        /// PvpLastDailyRewardTime setter writes. currentEquipment is not assigned here, so it stays
        /// null until it is set or filled by deserialization. gameProgress and all the win, fail
        /// and escape counters keep their field defaults.
        /// </summary>
        public PlayerDataModel()
        {
            registrationDateTime = PlayFabLogin.ServerDateTime.ToString("G");
            lastLoginDateTime = PlayFabLogin.ServerDateTime.ToString("G");
            sessionsTime = new List<double>();
            friendsIds = new List<int>();
            purchasedInApps = new List<PurchasedInAppProperty>();
            purchasedItems = new List<PurchasedInventoryItemProperty>();
            currentInventory = new InventoryComponent();
            stats = new List<StatProperty>();
            level = new LevelingProperty();
            pvpLevel = new PvPLevelingProperty();
            quests = new List<QuestProperty>();
            wallet = new WalletProperty();
            arenaStatuses = new List<ArenaStatusProperty>();
            statUpgrades = new StatsUpgradesProperty();
            totemStatuses = new List<TotemStatusProperty>();
            chestStatuses = new List<ChestStatusProperty>();
            marathonStatusProperties = new List<MarathonStatusProperty>();
            newsStatusProperties = new List<NewsStatusProperty>();
            newEquipment = new List<int>();
        }

        /// <summary>
        /// From innerId through wallet, every field except currentEquipment carries a
        /// PlayfabPropertyName label. No field from gameProgress down carries one.
        /// </summary>
        [SerializeField, PlayfabPropertyName("Inner Id")] private int innerId;
        [SerializeField, PlayfabPropertyName("Game time")] private double gameTime;
        [SerializeField, PlayfabPropertyName("Registration")] private string registrationDateTime;
        [SerializeField, PlayfabPropertyName("Last login")] private string lastLoginDateTime;
        [SerializeField, PlayfabPropertyName("Facebook url")] private string facebookAccountUrl;
        [SerializeField, PlayfabPropertyName("Tutorial log")] private string tutorialLog;
        [SerializeField, PlayfabPropertyName("Session Times")] private List<double> sessionsTime;
        [SerializeField, PlayfabPropertyName("Friends ids")] private List<int> friendsIds;
        [SerializeField, PlayfabPropertyName("Purchased inapps")] private List<PurchasedInAppProperty> purchasedInApps;
        [SerializeField, PlayfabPropertyName("Purchased items")] private List<PurchasedInventoryItemProperty> purchasedItems;
        [SerializeField, PlayfabPropertyName("Current inventory")] private InventoryComponent currentInventory;
        [SerializeField] private EquipmentComponent currentEquipment;
        [SerializeField, PlayfabPropertyName("Obtained stats")] private List<StatProperty> stats;
        [SerializeField, PlayfabPropertyName("Level")] private LevelingProperty level;
        [SerializeField, PlayfabPropertyName("Pvp level")] private PvPLevelingProperty pvpLevel;
        [SerializeField, PlayfabPropertyName("Quests")] private List<QuestProperty> quests = new List<QuestProperty>();
        [SerializeField, PlayfabPropertyName("Wallet")] private WalletProperty wallet;
        [SerializeField] private int gameProgress;
        [SerializeField] private List<ArenaStatusProperty> arenaStatuses;
        [SerializeField] private StatsUpgradesProperty statUpgrades;
        [SerializeField] private List<ChestStatusProperty> chestStatuses = new List<ChestStatusProperty>();
        [SerializeField] private List<TotemStatusProperty> totemStatuses = new List<TotemStatusProperty>();
        /// <summary>
        /// altarStatusProperties and newArenas get their lists only from these field initializers,
        /// because the constructor does not assign them.
        /// </summary>
        [SerializeField] private List<AltarStatusProperty> altarStatusProperties = new List<AltarStatusProperty>();
        [SerializeField] private int pveVictories;
        [SerializeField] private int pveFails;
        [SerializeField] private int pveEscapes;
        [SerializeField] private int pvpVictories;
        [SerializeField] private int pvpFails;
        [SerializeField] private int pvpEscapes;
        /// <summary>
        /// Both group fields start at -1, which the PvpCurrentGroup setter treats as no group
        /// recorded yet.
        /// </summary>
        [SerializeField] private int pvpMaxJointedGroup = -1;
        [SerializeField] private int pvpCurrentGroup = -1;
        /// <summary>
        /// Holds a "G"-formatted date string; it stays null until the first group change, and
        /// PvpLastDailyRewardTime reads the server time until then.
        /// </summary>
        [SerializeField] private string pvpLastDailyRewardTime;
        [SerializeField] private List<MarathonStatusProperty> marathonStatusProperties = new List<MarathonStatusProperty>();
        [SerializeField] private List<NewsStatusProperty> newsStatusProperties = new List<NewsStatusProperty>();
        [SerializeField] private List<int> newEquipment = new List<int>();
        [SerializeField] private List<int> newArenas = new List<int>();
        [SerializeField] private string lastRandomPvpOpponentId = string.Empty;
        [SerializeField] private string lastOpponentAdsRerollServerTime = string.Empty;
        [SerializeField] private int pvpWinSeries;
        [SerializeField] private float averagePvpWinSeries;
        [SerializeField] private int winCountForChests;
        [SerializeField] private bool rateUsWindowCompleted;
        [SerializeField] private List<int> purchasedStarterPack = new List<int>();

        public int InnerId { get => innerId; set => innerId = value; }
        public double GameTime { get => gameTime; set => gameTime = value; }
        public string RegistrationDateTime { get => registrationDateTime; set => registrationDateTime = value; }
        public string LastLoginDateTime { get => lastLoginDateTime; set => lastLoginDateTime = value; }
        public string FacebookAccountUrl { get => facebookAccountUrl; set => facebookAccountUrl = value; }
        public string TutorialLog { get => tutorialLog; set => tutorialLog = value; }
        public List<double> SessionTime { get => sessionsTime; set => sessionsTime = value; }
        public List<int> FriendsIds { get => friendsIds; set => friendsIds = value; }
        public List<PurchasedInAppProperty> PurchasedInApps { get => purchasedInApps; set => purchasedInApps = value; }
        public List<PurchasedInventoryItemProperty> PurchasedItems { get => purchasedItems; set => purchasedItems = value; }
        public InventoryComponent CurrentInventory { get => currentInventory; set => currentInventory = value; }
        public EquipmentComponent CurrentEquipment { get => currentEquipment; set => currentEquipment = value; }
        public List<StatProperty> Stats { get => stats; set => stats = value; }
        public LevelingProperty Level { get => level; set => level = value; }
        public PvPLevelingProperty PvpLevel { get => pvpLevel; set => pvpLevel = value; }
        public List<QuestProperty> Quests { get => quests; set => quests = value; }
        public WalletProperty Wallet { get => wallet; set => wallet = value; }
        public int GameProgress { get => gameProgress; set => gameProgress = value; }

        public List<ArenaStatusProperty> ArenaStatuses { get => arenaStatuses; set => arenaStatuses = value; }

        public StatsUpgradesProperty StatUpgrades { get => statUpgrades; set => statUpgrades = value; }
        public int PveVictories { get => pveVictories; set => pveVictories = value; }

        public int PveFails { get => pveFails; set => pveFails = value; }

        public int PveEscapes { get => pveEscapes; set => pveEscapes = value; }

        public int PvpVictories { get => pvpVictories; set => pvpVictories = value; }

        public int PvpFails { get => pvpFails; set => pvpFails = value; }

        public int PvpEscapes { get => pvpEscapes; set => pvpEscapes = value; }

        /// <summary>
        /// Has no setter, so the value changes only through the PvpCurrentGroup setter.
        /// </summary>
        public int PvpMaxJointedGroup => pvpMaxJointedGroup;
        public int PvpCurrentGroup
        {
            get => pvpCurrentGroup;
            set
            {
                pvpCurrentGroup = value;

                // The setter records the lowest group number seen. For example, with the max at
                // -1, setting 5 makes the max 5. Setting 7 then leaves the max at 5, since 7 < 5
                // is false. Setting 3 makes the max 3. Setting -1 also lowers the max to -1, so
                // the next assignment of any value passes the check again.
                if (pvpCurrentGroup < pvpMaxJointedGroup || pvpMaxJointedGroup == -1)
                {
                    pvpMaxJointedGroup = pvpCurrentGroup;
                    // The reward time is stamped only when the max changes, so it keeps the server
                    // time of the last time the lowest group was taken.
                    PvpLastDailyRewardTime = PlayFabLogin.ServerDateTime;
                }
            }
        }

        public DateTime PvpLastDailyRewardTime
        {
            // While the field is null or empty, the getter returns the current server time on
            // every read, so the value moves with the clock until the first stamp. Otherwise
            // DateTime.Parse reads the stored string with the current culture, and it throws
            // FormatException if the string does not parse.
            get => string.IsNullOrEmpty(pvpLastDailyRewardTime) ? PlayFabLogin.ServerDateTime : DateTime.Parse(pvpLastDailyRewardTime);
            // Writes with the "G" pattern, so the getter can read the value back under the same
            // culture.
            set => pvpLastDailyRewardTime = value.ToString("G");
        }

        public List<ChestStatusProperty> ChestStatuses { get => chestStatuses; set => chestStatuses = value; }
        /// <summary>
        /// These four list properties are get-only: callers can add or remove entries but cannot
        /// swap the list itself.
        /// </summary>
        public List<TotemStatusProperty> TotemStatuses => totemStatuses;
        public List<AltarStatusProperty> AltarStatusProperties => altarStatusProperties;
        public List<MarathonStatusProperty> MarathonStatusProperties => marathonStatusProperties;
        public List<NewsStatusProperty> NewsStatusProperties => newsStatusProperties;

        public List<int> NewEquipment { get => newEquipment; set => newEquipment = value; }
        /// <summary>
        /// Get-only like the status lists above, so the list created by the field initializer is
        /// the one callers edit.
        /// </summary>
        public List<int> NewArenas => newArenas;
        public string LastRandomPvpOpponentId { get => lastRandomPvpOpponentId; set => lastRandomPvpOpponentId = value; }
        public string LastOpponentAdsRerollServerTime { get => lastOpponentAdsRerollServerTime; set => lastOpponentAdsRerollServerTime = value; }
        public int PvpWinSeries { get => pvpWinSeries; set => pvpWinSeries = value; }
        public float AveragePvpWinSeries { get => averagePvpWinSeries; set => averagePvpWinSeries = value; }
        public int WinCountForChests { get => winCountForChests; set => winCountForChests = value; }
        public bool RateUsWindowCompleted { get => rateUsWindowCompleted; set => rateUsWindowCompleted = value; }
        public List<int> PurchasedStarterPack { get => purchasedStarterPack; set => purchasedStarterPack = value; }

    }
}
