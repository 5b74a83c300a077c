/*
 * Holds the serialized fusion settings for one item profile. These are the experience a copy gives
 * when fused into another item, the per-level stat growth rate, the starting tier, a rarity index,
 * the id of the level profile that drives tier upgrades, a next-tier item id and an evolution
 * price list. Item info code reads these values to level items and scale their stats.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class FusionComponent
    {
        /// <summary>
        /// Field initializers run before this body, so a newly constructed instance holds profile
        /// id 43 rather than the -1 initializer.
        /// </summary>
        public FusionComponent()
        {
            DefaultTierProfile();
        }
        
        [SerializeField] private int fusionExp;
        [SerializeField] private double fusionBonus;
        [SerializeField] private float fusionBonusCoeff;
        [SerializeField] private LevelingProperty tier;
        [SerializeField] private int rarity;
        [SerializeField] private int tierUpgradesProfile = -1;
        [SerializeField] private int nextTierItemId = -1;
        [SerializeField] private List<PriceProperty> evolutionPrice = new List<PriceProperty>();

        public int FusionExp
        {
            get => fusionExp;
            set => fusionExp = value;
        }

        public double FusionBonus
        {
            get => fusionBonus;
            set => fusionBonus = value;
        }

        public float FusionBonusCoeff
        {
            get => fusionBonusCoeff;
            set => fusionBonusCoeff = value;
        }

        public LevelingProperty Tier => tier;

        public int Rarity
        {
            get => rarity;
            set => rarity = value;
        }

        public int TierUpgradesProfile
        {
            get => tierUpgradesProfile;
            set => tierUpgradesProfile = value;
        }

        public int NextTierItemId
        {
            get => nextTierItemId;
            set => nextTierItemId = value;
        }

        public List<PriceProperty> EvolutionPrice => evolutionPrice;

        private void DefaultTierProfile()
        {
            tierUpgradesProfile = 43;
        }
    }
}
