/*
 * Holds the serialized setup of one world-map arena: its placement (scene index, province, node,
 * order), category and size, mode and wave entries, first and repeat rewards, bet, bet rate and
 * entrance prices, buffs, rarity and music. The parameterless constructor calls InitModel, which
 * sets the scalar fields to defaults and gives the lists, prices and music collection fresh
 * instances. Lists and prices are exposed through getters only, so editors change their contents
 * in place rather than swapping the objects. WavesCount and ModesCount read the list counts
 * directly.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Collections;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.WorldMap;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.WorldMap
{
    [Serializable]
    public class ArenaModel
    {
        [SerializeField]
        private int sceneIndex;
        [SerializeField]
        private int province;
        [SerializeField]
        private int node;
        [SerializeField]
        private int order;
        [SerializeField]
        private ArenaCategories category;
        [SerializeField]
        private ArenaSize size;

        [SerializeField]
        private List<ModesComponent> modes;
        [SerializeField]
        private List<int> waves;

        [SerializeField]
        private int rewardFirst;
        [SerializeField]
        private int reward;
        [SerializeField]
        private PriceProperty bet;
        [SerializeField]
        private PriceProperty betRate;

        [SerializeField]
        private List<BuffsComponent> buffs;

        [SerializeField]
        private PriceProperty entrancePrice;

        [SerializeField]
        private int rarity;

        [SerializeField]
        private SoundsCollection music;

        public ArenaModel()
        {
            InitModel();
        }

        public int SceneIndex { get { return sceneIndex; } set { sceneIndex = value; } }
        public int Province { get { return province; } set { province = value; } }
        public int Node     { get { return node; } set { node = value; } }
        public int Order    { get { return order; } set { order = value; } }

        public ArenaCategories Category     { get { return category; } set { category = value; } }
        public ArenaSize Size               { get { return size; } set { size = value; } }

        public List<ModesComponent> Modes   { get { return modes; } }
        public List<int> Waves              { get { return waves; } }

        public int RewardFirst  { get { return rewardFirst; } set { rewardFirst = value; } }
        public int Reward       { get { return reward; } set { reward = value; } }
        public PriceProperty Bet    { get { return bet; } }
        public PriceProperty BetRate    { get { return betRate; } }

        public List<BuffsComponent> Buffs       { get { return buffs; } }

        public PriceProperty EntrancePrice      { get { return entrancePrice; } }

        public int Rarity { get { return rarity; } set { rarity = value; } }

        public SoundsCollection Music { get { return music; } set { music = value; } }

        /// <summary>
        /// Can also be called later to reset the arena, but it allocates new lists and price
        /// objects, so references obtained earlier through Modes, Waves, Bet, BetRate, Buffs or
        /// EntrancePrice keep pointing at the old instances.
        /// </summary>
        public void InitModel()
        {
            sceneIndex  = 0;
            province    = 0;
            node        = 0;
            order       = 0;
            category    = ArenaCategories.Base;
            size        = ArenaSize.Small;

            modes       = new List<ModesComponent>();
            waves       = new List<int>();
            rewardFirst = 0;
            reward      = 0;
            bet         = new PriceProperty();
            betRate     = new PriceProperty();
            // Buffs starts with one default BuffsComponent rather than empty, so a fresh arena has
            // Buffs.Count of 1 while Modes and Waves start at 0.
            buffs       = new List<BuffsComponent>() {new BuffsComponent()};
            entrancePrice = new PriceProperty();
            music       = new SoundsCollection();
        }

        /// <summary>
        /// Counts come straight from the lists, so after InitModel both WavesCount and ModesCount
        /// are 0 until entries are added.
        /// </summary>
        public int WavesCount   { get { return waves.Count; } }
        public int ModesCount   { get { return modes.Count; } }
    }
}
