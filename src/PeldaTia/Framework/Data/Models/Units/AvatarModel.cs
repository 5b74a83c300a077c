/*
 * Holds avatar-wide settings as serializable data: an integer levelsFormulas value, PvP leveling,
 * a wallet and a list of stat upgrade prices. The constructor delegates to InitModel, which gives
 * the three reference fields fresh empty instances.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Units
{
    [Serializable]
    public class AvatarModel
    {
        public AvatarModel()
        {
            InitModel();
        }

        [SerializeField] private int levelsFormulas;
        [SerializeField] private PvPLevelingProperty pvPLeveling;
        [SerializeField] private WalletProperty wallet;
        [SerializeField] private List<StatsUpgradesPriceProperty> statsUpgradesPrice;

        public int LevelsFormulas { get => levelsFormulas; set => levelsFormulas = value; }
        public PvPLevelingProperty PvPLeveling { get => pvPLeveling; set => pvPLeveling = value; }
        public WalletProperty Wallet { get => wallet; set => wallet = value; }
        public List<StatsUpgradesPriceProperty> StatsUpgradesPrice => statsUpgradesPrice;

        /// <summary>
        /// Being public, it can be called again later. Each call discards the current leveling,
        /// wallet and price list and leaves levelsFormulas unchanged.
        /// </summary>
        public void InitModel()
        {
            pvPLeveling = new PvPLevelingProperty();
            wallet = new WalletProperty();
            statsUpgradesPrice = new List<StatsUpgradesPriceProperty>();
        }
    }
}
