/*
 * Describes one owned item as its profile id plus a leveling record whose Index is the level,
 * First the current experience and Second the experience required. Every leveling operation looks
 * up the item profile and follows its fusion TierUpgradesProfile to a level profile. It then loads
 * the stored record into a temporary LevelBase, lets that object do the math and copies level,
 * experience and requirement back. When no level profile is found, the record is left unchanged.
 * Stat modifiers and abilities are built fresh from the item profile, with stats scaled by the
 * item's level.
 */
using System;
using System.Collections.Generic;
using PrilaVo.Framework.Profiles.Abilities;
using PrilaVo.Framework.Systems.Abilities;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Project.Features.Stats.Data;
using PeldaTia.Project.Features.Stats.Data.Leveling;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class ItemInfoProperty : TupleDuoBlueprint<int, LevelingProperty>
    {
        /// <summary>
        /// Starts with an empty leveling record, which Init then fills from the profile's starting
        /// tier when a level profile is found.
        /// </summary>
        public ItemInfoProperty(int itemId)
        {
            first = itemId;
            second = new LevelingProperty();

            Init();
        }

        /// <summary>
        /// Init runs after the given record is stored, so when a level profile exists the passed
        /// level and experience are replaced by the profile's starting tier.
        /// </summary>
        public ItemInfoProperty(int itemId, LevelingProperty level) : base(itemId, level)
        {
            Init();
        }

        /// <summary>
        /// Experience comes from the consumed item's profile, not this one's: a FusionExp of 20
        /// with count 3 adds 60.
        /// </summary>
        public void ApplyFusion(ItemInfoProperty fusionItem, int count = 1)
        {
            var profile = EntityProfilesDb.GetProfile(fusionItem.First) as ItemProfileBase;
            
            AddXp(profile.Item.Fusion.FusionExp * count);
        }

        public void Init()
        {
            var profile = EntityProfilesDb.GetProfile(first) as ItemProfileBase;
            var levelProfile = EntityProfilesDb.GetProfile(profile.Item.Fusion.TierUpgradesProfile) as LevelProfileBase;

            if (levelProfile)
            {
                var temp = new LevelBase();
                temp.Init(levelProfile);
                // Level and experience come from the profile's Tier; the requirement is then
                // looked up for that level.
                temp.SetLevelCurrent(profile.Item.Fusion.Tier.Index);
                temp.SetExperienceCurrent(profile.Item.Fusion.Tier.First);
                temp.SetExperienceRequired(levelProfile.GetExpRequiredForLevel(temp.LevelCurrentValue));

                second.Index = temp.LevelCurrentValue;
                second.First = temp.ExperienceCurrent;
                second.Second = temp.ExperienceRequired;
            }
        }
        
        public void AddXp(int amount)
        {
            var profile = EntityProfilesDb.GetProfile(first) as ItemProfileBase;
            var levelProfile = EntityProfilesDb.GetProfile(profile.Item.Fusion.TierUpgradesProfile) as LevelProfileBase;
            
            if (levelProfile)
            {
                var temp = new LevelBase();
                
                temp.Init(levelProfile);
            
                temp.SetLevelCurrent(second.Index);
                temp.SetExperienceCurrent(second.First);
                temp.SetExperienceRequired(levelProfile.GetExpRequiredForLevel(second.Index));
            
                // LevelBase decides how the amount moves level and experience, and the three
                // resulting values are copied back into the record.
                temp.ModifyExp(amount);
            
                second.Index = temp.LevelCurrentValue;
                second.First = temp.ExperienceCurrent;
                second.Second = temp.ExperienceRequired;
            }
        }
        
        public void LevelUp()
        {
            var profile = EntityProfilesDb.GetProfile(first) as ItemProfileBase;
            var levelProfile = EntityProfilesDb.GetProfile(profile.Item.Fusion.TierUpgradesProfile) as LevelProfileBase;
            
            if (levelProfile)
            {
                var temp = new LevelBase();
                
                temp.Init(levelProfile);
            
                temp.SetLevelCurrent(second.Index);
                temp.SetExperienceCurrent(second.First);
                temp.SetExperienceRequired(levelProfile.GetExpRequiredForLevel(second.Index));
            
                // Adds just enough to pass the current requirement by one point, so 30 of 100 adds
                // 71.
                temp.ModifyExp(temp.ExperienceRequired - temp.ExperienceCurrent + 1);
            
                second.Index = temp.LevelCurrentValue;
                second.First = temp.ExperienceCurrent;
                second.Second = temp.ExperienceRequired;
            }
        }

        public int GetAllXp()
        {
            var itemProfile = EntityProfilesDb.GetProfile(first) as ItemProfileBase;
            var levelProfile = EntityProfilesDb.GetProfile(itemProfile.Item.Fusion.TierUpgradesProfile) as LevelProfileBase;
            
            if (levelProfile)
            {
                var temp = new LevelBase();
                
                temp.Init(levelProfile);
            
                temp.SetLevelCurrent(second.Index);
                temp.SetExperienceCurrent(second.First);
                temp.SetExperienceRequired(levelProfile.GetExpRequiredForLevel(second.Index));
            
                // A zero-amount change passes the loaded record through LevelBase's update before
                // the total is read.
                temp.ModifyExp(0);

                return temp.GetAllXp();
            }

            // Without a level profile, no accumulated experience is reported.
            return 0;
        }

        /// <summary>
        /// Returns null when the id resolves to something other than an item profile.
        /// </summary>
        public ItemProfileBase GetItemProfile()
        {
            var profile = EntityProfilesDb.GetProfile(First) as ItemProfileBase;

            return profile;
        }

        public List<StatModifier> GetStatsModifiers()
        {
            // Each call builds a new list into the field and returns it, so lists handed out
            // earlier are not changed by later calls.
            statModifiers = new List<StatModifier>();
            
            var itemProfile = GetItemProfile();
            
            foreach (var statModifierProperty in itemProfile.Item.StatModifiers)
            {
                // Absolute modifiers are floored to whole numbers, while percent modifiers keep
                // their fraction.
                var floor = statModifierProperty.First == StatModifierType.AbsoluteBase ||
                            statModifierProperty.First == StatModifierType.AbsoluteTotal;
                
                // The profile's value is the level-1 amount, scaled here by the item's current
                // level.
                var val = GetStatCurrentValue(statModifierProperty.Second, Second.Index, floor );
                
                StatModifier newStatModifier;
                
                switch (statModifierProperty.First)
                {
                    case StatModifierType.AbsoluteBase:
                        newStatModifier = new StatModifierBaseAdd(statModifierProperty.Index, val);
                        break;
                    
                    case StatModifierType.AbsoluteTotal:
                        newStatModifier = new StatModifierTotalAdd(statModifierProperty.Index, val);
                        break;
                    
                    case StatModifierType.PercentBase:
                        newStatModifier = new StatModifierBasePercent(statModifierProperty.Index, val);
                        break;
                    
                    case StatModifierType.PercentTotal:
                        newStatModifier = new StatModifierTotalPercent(statModifierProperty.Index, val);
                        break;
                    
                    default:
                        // Unknown modifier types throw instead of being skipped.
                        throw new ArgumentOutOfRangeException();
                }
                
                statModifiers.Add(newStatModifier);
            }
            
            return statModifiers;
        }

        public List<Ability> GetAbilities()
        {
            var abilities = new List<Ability>();
            var itemProfile = GetItemProfile();

            foreach (var abilityProfileId in itemProfile.Item.Abilities)
            {
                var profile = EntityProfilesDb.GetProfile(abilityProfileId) as AbilityProfile;

                // Ids that do not resolve to an ability profile are skipped.
                if (profile == null) continue;

                // A new Ability is built on every call, so callers get separate instances each
                // time.
                var ability = new Ability(profile);
                
                abilities.Add(ability);
            }
            
            return abilities;
        }

        /// <summary>
        /// Grows val by FusionBonus compounded once per level above 1. With val 10, bonus 0.1 and
        /// level 3, this gives 10 × 1.1² = 12.1, floored to 12. Level 1 returns val unchanged,
        /// floored when floor is true.
        /// </summary>
        public float GetStatCurrentValue(float val, float level, bool floor = true)
        {
            var profile = GetItemProfile();
            
            var statBonus = profile.Item.Fusion.FusionBonus;

            var value = val * Mathf.Pow(1f + (float) statBonus, level - 1);
            
            if (floor)
            {
                return Mathf.Floor(value);
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Holds the list built by the latest GetStatsModifiers call.
        /// </summary>
        private List<StatModifier> statModifiers;
    }
}
