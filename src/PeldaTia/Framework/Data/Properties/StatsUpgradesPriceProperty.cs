/*
 * Prices one band of stat upgrades: the level range it applies to, the cost and the upgrade
 * duration in minutes. The constructor creates the range and the price, so neither is null on a
 * new instance. The duration defaults to 0.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class StatsUpgradesPriceProperty
    {
        [SerializeField]
        private LevelRangeProperty levelRange;

        [SerializeField]
        private PriceProperty price;

        [SerializeField]
        private int timeToUpgradeInMinutes;

        public StatsUpgradesPriceProperty()
        {
            levelRange = new LevelRangeProperty();
            price = new PriceProperty();
        }

        public LevelRangeProperty LevelRange
        {
            get { return levelRange; }
            set { levelRange = value; }
        }

        public PriceProperty Price
        {
            get { return price; }
            set { price = value; }
        }

        public int TimeToUpgradeInMinutes
        {
            get { return timeToUpgradeInMinutes; }
            set { timeToUpgradeInMinutes = value; }
        }
    }
}
