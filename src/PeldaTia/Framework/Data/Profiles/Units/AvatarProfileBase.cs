/*
 * Builds the player avatar on top of a unit profile. A LevelBase controller is created from the
 * level profile the AvatarModel names, and its callbacks are raised again as public events. Level
 * and experience are copied into Unit.Leveling after changes. Reward lists are applied one by one
 * to currency, items, unit stats or experience through PlayerDataManager and the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Models.Units;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using PeldaTia.Project.Features.Stats.Data.Leveling;
using UnityEngine;
using UnityEngine.Serialization;

namespace PeldaTia.Framework.Data.Profiles.Units
{
    [Serializable]
    public class AvatarProfileBase : UnitProfileBase
    {
        [SerializeField] private AvatarModel avatar = new AvatarModel();

        
        public AvatarModel Avatar => avatar;
        /// <summary>
        /// Null until InitProfile runs or LevelController is first read.
        /// </summary>
        private LevelBase levelController;
        
        /// <summary>
        /// Created lazily so a deserialized profile gets a controller; its callbacks are forwarded
        /// to the public events, as are those of the controller built in InitProfile.
        /// </summary>
        public LevelBase LevelController
        {
            get
            {
                if (levelController == null)
                {
                    levelController = new LevelBase();
                    // The level profile may be null when avatar.LevelsFormulas does not resolve to
                    // a LevelProfileBase.
                    levelController.Init(GetLevelProfile());
                    levelController.OnLevelChangedCallback += OnLevelChangedCallback;
                    levelController.OnExperienceChangedCallback += OnExperienceChangedCallback;
                }

                return levelController;
            }
        }

        public event Action<int, int> OnLevelChanged;
        public event Action<int> OnExperienceChanged;

        /// <summary>
        /// The base setup runs first, then a fresh AvatarModel. GetLevelProfile therefore reads the
        /// new model's LevelsFormulas, and any existing controller is replaced.
        /// </summary>
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            avatar = new AvatarModel();
            Unit.UnitCategory = UnitCategory.Avatar;

            levelController = new LevelBase();
            
            levelController.Init(GetLevelProfile());
            levelController.OnLevelChangedCallback += OnLevelChangedCallback;
            levelController.OnExperienceChangedCallback += OnExperienceChangedCallback;
        }

        /// <summary>
        /// Runs MirrorLeveling before raising OnLevelChanged, so handlers see Unit.Leveling already
        /// at next. Without subscribers nothing is raised.
        /// </summary>
        private void OnLevelChangedCallback(int prev, int next)
        {
            MirrorLeveling();
            if (OnLevelChanged != null)
                OnLevelChanged.Invoke(prev, next);
        }

        private void OnExperienceChangedCallback(int val)
        {
            if (OnExperienceChanged != null)
                OnExperienceChanged.Invoke(val);
        }

        /// <summary>
        /// A null list is ignored. Rewards are applied in list order, and one that throws stops the
        /// rest.
        /// </summary>
        public void AddRewards(List<Reward> rewards)
        {
            if (rewards == null)
                return;
            
            foreach (var reward in rewards)
            {
                AddReward(reward);
            }
        }

        /// <summary>
        /// Each category needs its matching reward type. A Currency reward must be a CurrencyReward
        /// whose EntityId resolves to a CurrencyProfile, and an Item reward an ItemReward resolving
        /// to an ItemProfileBase. Bonus rewards do nothing, and an unlisted category throws.
        /// </summary>
        public void AddReward(Reward reward)
        {
            switch (reward.Category)
            {
                case BonusCategories.Currency:
                    var cast = reward as CurrencyReward;

                    var currency = EntityProfilesDb.GetProfile(cast.EntityId) as CurrencyProfile;
                    PlayerDataManager.AddCurrency(currency.Currency.CurrencyType, cast.Amount);
                    break;

                case BonusCategories.Item:
                    var castItem = reward as ItemReward;

                    var item = EntityProfilesDb.GetProfile(castItem.EntityId) as ItemProfileBase;
                    PlayerDataManager.AddItem(item, castItem.Amount);
                    break;

                case BonusCategories.Stat:
                    // The stat is matched by its First id. A stat the unit lacks is ignored.
                    var stat = Unit.Stats.Find(x => x.First == reward.EntityId);
                    if (stat != null)
                        ModifyStatValue(stat.First, reward.Amount);
                    break;

                case BonusCategories.Bonus:
                    break;

                case BonusCategories.PlayerExp:

                    AddXp(reward.Amount);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns null when LevelsFormulas is not a LevelProfileBase.
        /// </summary>
        public LevelProfileBase GetLevelProfile()
        {
            return EntityProfilesDb.GetProfile(avatar.LevelsFormulas) as LevelProfileBase;
            
        }

        /// <summary>
        /// Mirrors the controller's level and experience into Unit.Leveling so the serialized unit
        /// stays in step; level-up listeners already see the new level.
        /// </summary>
        public void AddXp(int amount)
        {
            // Mirrors again afterwards, because a gain that changes no level raises no level
            // callback.
            LevelController.ModifyExp(amount);
            MirrorLeveling();
        }

        private void MirrorLeveling()
        {
            // Index stores the level, First the current experience and Second the experience
            // needed.
            Unit.Leveling.Index = LevelController.LevelCurrentValue;
            Unit.Leveling.First = LevelController.ExperienceCurrent;
            Unit.Leveling.Second = LevelController.ExperienceRequired;
        }

        /// <summary>
        /// These getters read through LevelController, so the first call creates the controller.
        /// </summary>
        public int GetXpCurrent()=> LevelController.ExperienceCurrent;
        public int GetXpRequired()=> LevelController.ExperienceRequired;
        public int GetCurrentLevel() => LevelController.LevelCurrentValue;
        /// <summary>
        /// Picks the first price band whose inclusive LevelRange holds the current level. With
        /// bands 1 to 10 and 11 to 20, level 11 picks the second, and a level outside every band
        /// gives null. The local named levelController is the band, not the field.
        /// </summary>
        public StatsUpgradesPriceProperty GetStatsUpgradePrice()
        {
            var currentLevel = GetCurrentLevel();
            var levelController = avatar.StatsUpgradesPrice.FirstOrDefault(x =>
                x.LevelRange.First <= currentLevel && x.LevelRange.Second >=  currentLevel);
            return levelController;
        }
    }
}
