/*
 * Reward profile whose table GetReward rolls into a list of Reward objects for a given level. The
 * roll first checks the table's overall chance, then picks a cap on item rewards, orders the
 * entries with items shuffled and walks them. Each entry that passes its level check is handled by
 * category: currency and items roll their own chance, items also check the item profile's level
 * range and the player's inventory tier, and stat and experience entries are always added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Data.Profiles;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Project.Features.Stats.Data.Leveling;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PeldaTia.Project.Features.Rewards.Data
{
    [Serializable]
    public class RewardProfileBase : EntityProfileInGame
    {
        [SerializeField] private RewardModelBase reward = new RewardModelBase();

        public RewardModelBase Reward => reward;

        /// <summary>
        /// Replaces any existing table with a fresh default one and tags the entity as a reward.
        /// </summary>
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            reward = new RewardModelBase();
            Entity.Identifier.Second = EntityCategories.Rewards;
        }

       private static System.Random rnd = new System.Random();

        /// <summary>
        /// Rolls the table. When max is true, the chance checks are skipped and item amounts use
        /// MaxAmount. It returns an empty list when the overall roll fails.
        /// </summary>
        public List<Reward> GetReward(int level, bool max = false)
        {
            List<Reward> result = new List<Reward>();
            
            
            // With Chance 0.3 a roll of 0.5 returns the empty list; Chance 1 never fails, since
            // the roll is at most 1.
            if (!max && Random.Range(0f,1f) > Reward.Chance) return result;
            // Cap on item rewards for this roll; the +1 makes MaxItemElements reachable, so 1 and
            // 3 give a cap of 1, 2 or 3. Other categories are not capped.
            int itemRune = Random.Range(Reward.MinItemElements, Reward.MaxItemElements + 1);
            int currentCountItem = 0;
            
            // Groups keep the order in which their categories first appear in Elements.
            var rewardGroupSourse = Reward.Elements.GroupBy(x => x.Category);
            var rewardGroup = new List<BonusElement>();

            foreach (var group in rewardGroupSourse)
            {
                if (group.Key == BonusCategories.Item)
                {
                    // Sorting by random keys shuffles the items, so when the cap is reached, which
                    // items got through depends on the roll and not on list order.
                    var ordered = group.OrderBy(x => Random.Range(0, group.Count()));
                    rewardGroup.AddRange(ordered);
                }
                else
                    rewardGroup.AddRange(group);
            }
            
            foreach (var bonusElement in rewardGroup)
            {
                if (bonusElement.CheckLevel(level))
                {
                    // The chance is rolled once per entry and shared by the currency and item
                    // checks below.
                    var amount = bonusElement.GetCount();
                    var chance = Random.Range(0f, 1f);
                    switch (bonusElement.Category)
                    {
                        case BonusCategories.Currency:
                            // The cast assumes an entry tagged Currency is a CurrencyBonusElement;
                            // another type throws here.
                            if (max || chance <= ((CurrencyBonusElement) bonusElement).Chance)
                                result.Add(new CurrencyReward(bonusElement.EntityId, amount));
                            break;
                        case BonusCategories.Item:
                            var itemProfile = EntityProfilesDb.GetProfile(((ItemBonusElement) bonusElement).EntityId) as ItemProfileBase;
                            // Entries whose id does not resolve to an ItemProfileBase are skipped.
                            if (itemProfile == null) break;
                            
                            if (!max && chance > ((ItemBonusElement)bonusElement).Chance) break;

                            // Checked in addition to the entry's own CheckLevel, so both ranges
                            // must contain the level.
                            if (!itemProfile.InLevelRange(level))
                                break;

                            var slot = PlayerDataManager.GetPlayerAvatar().GetInventorySlot(itemProfile);

                            // When the player already owns the item, it is skipped if its tier
                            // upgrade profile is missing or the slot's index has reached that
                            // profile's MaxLevel.
                            if (slot != null)
                            {
                                var fusionProfile =
                                    EntityProfilesDb.GetProfile(
                                        itemProfile.Item.Fusion.TierUpgradesProfile) as LevelProfileBase;
                                if (fusionProfile == null) break;
                                    
                                if(slot.First.Second.Index>=fusionProfile.Levels.MaxLevel)
                                    break;
                            }

                            // Items that pass every check after the cap is reached are dropped
                            // without notice.
                            if (currentCountItem < itemRune)
                            {
                                // The amount drawn earlier is replaced: max mode takes MaxAmount,
                                // otherwise GetCount is drawn again.
                                if (max)
                                    amount = ((ItemBonusElement)bonusElement).MaxAmount;
                                else
                                    amount = ((ItemBonusElement) bonusElement).GetCount();
                                
                                ItemReward itemReward = new ItemReward(bonusElement.EntityId, amount);
                                result.Add(itemReward);
                                currentCountItem++;;
                            }

                            break;
                        case BonusCategories.Stat:
                            result.Add(new StatReward(bonusElement.EntityId, amount));
                            break;
                        // Bonus entries add nothing to the result.
                        case BonusCategories.Bonus:
                            break;
                        case BonusCategories.PlayerExp:
                            // Uses the first ExperienceProfile's id, not the entry's EntityId, and
                            // needs at least one such profile to exist.
                            var playerExpProfile = EntityProfilesDb.GetProfiles<ExperienceProfile>()[0];
                            result.Add(new PlayerExpReward(playerExpProfile.Id, amount));
                            break;
                        
                        default:
                            // Reached by a category value with no case above.
                            throw new ArgumentOutOfRangeException();
                    }   
                }
            }
            return result;
        }
    }
}
