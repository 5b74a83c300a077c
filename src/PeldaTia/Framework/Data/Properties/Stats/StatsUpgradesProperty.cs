/*
 * Collects pending stat upgrades as one StatProperty per stat id, together with an end date-time
 * string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties.Stats
{
    [Serializable]
    public class StatsUpgradesProperty
    {
        [SerializeField]
        private string endUpgradeDateTime;

        [SerializeField]
        private List<StatProperty> statsToUpgrade = new List<StatProperty>();

        public StatsUpgradesProperty()
        {
        }

        public string EndUpgradeDateTime
        {
            get { return endUpgradeDateTime; }
            set { endUpgradeDateTime = value; }
        }

        public List<StatProperty> StatsToUpgrade
        {
            get { return statsToUpgrade; }
        }

        public void Add(int stat, float value)
        {
            // Merges entries by stat id: Add(3, 2) followed by Add(3, 1) leaves a single entry of
            // 3 rather than two entries.
            var statProperty = statsToUpgrade.Find(x => x.First == stat);
            if (statProperty != null)
            {
                statProperty.Second += value;
            }
            else
            {
                statsToUpgrade.Add(new StatProperty(stat, value));
            }
        }

        public void Remove(int stat, float value)
        {
            var statProperty = statsToUpgrade.Find(x => x.First == stat);
            if (statProperty != null)
            {
                statProperty.Second -= value;
                // An entry is dropped once its value reaches zero or below, so Remove(3, 3) on
                // that entry removes it. Removing from a stat that has no entry does nothing.
                if (statProperty.Second <= 0)
                {
                    statsToUpgrade.Remove(statProperty);
                }
            }
        }
    }
}
