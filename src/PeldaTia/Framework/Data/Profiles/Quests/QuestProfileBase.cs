/*
 * Keeps a quest's serialized QuestModel and works out what the quest yields and where it applies.
 * Reward amounts come from RewardProfileBase entries looked up by id in EntityProfilesDb.
 * GenerateDrop filters the quest's drop entries by arena and killed mobs, then rolls each one with
 * a pity counter stored on the model. CanActivate checks the server weekday, the player's level
 * and the precursors. HasQuestInArena sends each target to a check for its action, and those
 * checks compare target ids with the arena's mobs, drops and next arena.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeldaTia.Framework.Data.Models.Quests;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;
using UnityEngine.Serialization;

namespace PeldaTia.Framework.Data.Profiles.Quests
{
    [Serializable]
    public class QuestProfileBase : EntityProfileInGame
    {
        /// <summary>
        /// Replaced wholesale by InitProfile, so any data set before that call is lost.
        /// </summary>
        [SerializeField]
        private QuestModel model = new QuestModel();
        
        public QuestModel Model => model;
        
        /// <summary>
        /// Runs the base setup first, then sets the category and the name key. For Id 12 the name
        /// key is "Quest_12_name".
        /// </summary>
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            Entity.Identifier.Second = EntityCategories.Quests;
            // Description keys are built from the same Id as a string, so they match this name
            // key.
            Entity.Info.First = $"Quest_{Id}_name";
            model = new QuestModel();
            model.Descriptions.UseQuestId(Id.ToString());
        }

         /// <summary>
         /// Resolves model.Reward and passes level and max straight through. Returns null, not an
         /// empty list, when no reward profile is found, so callers must check for null.
         /// </summary>
         public List<Reward> GetRewards(int level, bool max = false)
        {
            
            var reward = EntityProfilesDb.GetProfile(model.Reward) as RewardProfileBase;
            if (reward) return reward.GetReward(level, max);
            return null;
        }

         /// <summary>
         /// Collects the max-level rewards of every QuestDrop entry whatever its source, so it
         /// shows the largest possible pool. Entries that don't resolve to a reward profile are
         /// skipped, and an empty QuestDrop gives an empty list.
         /// </summary>
         public List<Reward> GetPossibleDrop(int level)
         {
             List<Reward> result = new List<Reward>();
             
             for (int i = 0; i < model.QuestDrop.Count; i++)
             {
              var reward = EntityProfilesDb.GetProfile(model.QuestDrop[i].DropId) as RewardProfileBase;
                 if(reward)
                    result.AddRange( reward.GetReward(level, true));

             }

             return result;
         }

         /// <summary>
         /// Each drop entry is filtered, then counted, then rolled. Skipped entries leave their
         /// attempt counter unchanged. The result is never null, but it may be empty.
         /// </summary>
         public List<Reward> GenerateDrop(int level, ArenaProfileBase currentArena, List<MobProfileBase> killedMobs)
         {
             List<Reward> result = new List<Reward>();

             // Province entries are matched on currentArena.Id just like Arena entries, so their
             // DropSourceIds must hold arena ids. AllArenas and AllMobs entries pass both filters.
             for (int i = 0; i < model.QuestDrop.Count; i++)
             {

                 //check is can drop in current arena
                 if ((model.QuestDrop[i].DropSource == QuestDropSourceCategories.Arena ||
                      model.QuestDrop[i].DropSource == QuestDropSourceCategories.Province) && 
                     !model.QuestDrop[i].DropSourceIds.Contains(currentArena.Id))
                     continue;

                 // Needs at least one killed mob whose Id is listed. An empty killedMobs list
                 // skips every ConcreteMobs entry.
                 if (model.QuestDrop[i].DropSource == QuestDropSourceCategories.ConcreteMobs)
                 {

                     if (killedMobs.FirstOrDefault(x => model.QuestDrop[i].DropSourceIds.Contains(x.Id)) == null)
                         continue;
                 }
                 
                 // Gives a uniform value in [0, 1]. An entry drops when the value is at or below
                 // its Chance, so a Chance of 1 always drops and 0.25 drops about one roll in
                 // four.
                 double chance = UnityEngine.Random.Range(0f, 1f);

                 // Pity counter: once CurrentAttempCount reaches AttempCount the roll is forced to
                 // succeed and the counter resets. With AttempCount 3, rolls 1 to 3 are random and
                 // roll 4 always drops. AttempCount 0 means no forced roll. The counter lives on the
                 // shared profile and is not saved.
                 if (model.QuestDrop[i].AttempCount > 0 && model.QuestDrop[i].CurrentAttempCount >= model.QuestDrop[i].AttempCount)
                 {
                     model.QuestDrop[i].CurrentAttempCount = 0;
                     chance = 0;
                 }
                 else
                 {
                     model.QuestDrop[i].CurrentAttempCount += 1;
                 }

                 // A forced roll sets chance to 0, so it passes for any Chance of 0 or more.
                 if (chance <= model.QuestDrop[i].Chance)
                 {
                     var reward = EntityProfilesDb.GetProfile(model.QuestDrop[i].DropId) as RewardProfileBase;
                     if(reward)
                     {
                         // Unlike the preview methods, a real drop uses the non-max amount at the
                         // given level. A null result adds nothing.
                         var get = reward.GetReward(level, false);
                         if(get!= null)
                            result.AddRange(get);
                     }
                         
                 }

             }

             return result;
         }

        /// <summary>
        /// The cheapest test runs first. A non-daily quest ignores the weekday. An empty Precursors
        /// list passes.
        /// </summary>
        public bool CanActivate()
        {
            // Uses the server time, not the device clock, so the weekday doesn't depend on the
            // player's local time.
            if (model.Category == QuestCategories.Daily && 
                PlayFabLogin.ServerDateTime.DayOfWeek != model.DayOfWeek)
                return false;

            if (!InLevelRange(PrilaVo.Framework.Systems.PlayerDataManager.GetPlayerAvatar().GetCurrentLevel()))
                return false;
            
            // Stops at the first failing precursor, so later Check calls do not run.
            foreach (var presentor in model.Precursors)
            {
                if (!presentor.Check())
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Builds a new list on each call, kept in Dialogues order, and empty when no dialogue has
        /// that order.
        /// </summary>
        public List<DialogueComponent> GetDialogs(DialogueOrders order)
        {
            return model.Dialogues.Where(x=>x.Order == order).ToList();
        }
        
        /// <summary>
        /// True when any target with a recognised action can be worked on in this arena.
        /// </summary>
        public bool HasQuestInArena(ArenaProfileBase currentArena)
        {
            // Returns at the first target that passes. Targets whose action is not listed here are
            // skipped.
            for (int i = 0; i < Model.Targets.Count; i++)
            {
                var target = Model.Targets[i];

                switch (target.Action)
                {
                    case QuestActionCategories.KillMob:
                        if (CheckMobs(currentArena, target)) return true; break;
                    case QuestActionCategories.CollectItem:
                        if (CheckItems(currentArena, target)) return true; break;
                    case QuestActionCategories.OpenArena:
                        if (CheckArenas(currentArena, target)) return true; break;
                    case QuestActionCategories.OpenProvince:
                        // CheckProvinces always returns false, so OpenProvince targets never make
                        // this true.
                        if (CheckProvinces(currentArena, target)) return true; break;
                }
            }

            return false;
        }

        /// <summary>
        /// A Count target is accepted in any arena. Otherwise the target mob id is looked for first
        /// among the arena's possible mobs, then through the quest's spawn rules.
        /// </summary>
        private bool CheckMobs(ArenaProfileBase currentArena, QuestTargetComponent target)
        {
            if (target.TargetCategory == QuestTargetCategories.Count)
                return true;

            // The mob list depends on the player's current level, so the same arena can give a
            // different answer after a level-up.
            var availableMobs = currentArena.GetPossibleMobs(PrilaVo.Framework.Systems.PlayerDataManager
                .GetPlayerAvatar().GetCurrentLevel());

            foreach (var mob in availableMobs)
            {
                if (target.QuestTargetProperty.First == mob.Id)
                {
                    return true;
                }
            }
            
            bool currentArenaOk = false;

            // Arena and Province both test currentArena.Id against ConcreteArenas. Any other rule
            // value throws, but only when the target mob was not already found among the arena's
            // mobs.
            switch (Model.QuestSpawn.ArenaRule)
            {
              
                case QuestSpawnArenaRules.Arena:

                    if (Model.QuestSpawn.ConcreteArenas.Contains(currentArena.Id))
                    {
                        currentArenaOk = true;
                    }
                    
                    break;
                case QuestSpawnArenaRules.AllArenas:

                    currentArenaOk = true;
                    break;
                case QuestSpawnArenaRules.Province:

                    if (Model.QuestSpawn.ConcreteArenas.Contains(currentArena.Id))
                    {
                        currentArenaOk = true;
                    }
                    
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            if (currentArenaOk)
            {
                // Category and Concrete both look for the target id in ConcreteMobs. For example,
                // with ConcreteArenas {5}, arena 5, rule Concrete, ConcreteMobs {7} and target 7,
                // the result is true.
                switch (Model.QuestSpawn.MobRule)
                {
                    case QuestSpawnMobRules.AllMobs:
                        return true;

                    case QuestSpawnMobRules.Category:
                        foreach (var m in Model.QuestSpawn.ConcreteMobs)
                        {
                            if (target.QuestTargetProperty.First == m)
                            {
                                return true;

                            }
                        }
                        break;
                    
                    case QuestSpawnMobRules.Concrete:
                        foreach (var m in Model.QuestSpawn.ConcreteMobs)
                        {
                            if (target.QuestTargetProperty.First == m)
                            {
                                return true;

                            }
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one pool from the arena's mob drops, its arena rewards and the quest drops that
        /// apply here, all at the player's current level. It then looks for an item reward in that
        /// pool.
        /// </summary>
        private bool CheckItems(ArenaProfileBase currentArena, QuestTargetComponent target)
        {
            var possibleDrop = currentArena.GetPossibleDropFromMobs(PrilaVo.Framework.Systems.PlayerDataManager
                .GetPlayerAvatar().GetCurrentLevel());
            var rewards = PrilaVo.Framework.Systems.PlayerDataManager.GetPossibleArenaRewards(currentArena);
            
            possibleDrop.AddRange(rewards);
            
            // Every applicable source adds its max-level rewards. AllArenas and AllMobs always
            // apply, while Arena and Province need currentArena.Id in DropSourceIds. A drop id
            // that resolves to no reward profile adds nothing.
            foreach (var dropItem in Model.QuestDrop)
            {
                
                List<Reward> rewardComponents = new List<Reward>();
                switch (dropItem.DropSource)
                {
                    case QuestDropSourceCategories.AllArenas:
                        var castedReward = EntityProfilesDb.GetProfile(dropItem.DropId) as RewardProfileBase;
                        if (castedReward != null)
                        {
                            rewardComponents = castedReward.GetReward(PrilaVo.Framework.Systems.PlayerDataManager
                                .GetPlayerAvatar().GetCurrentLevel(), true);
                        }
                        
                        break;
                    case QuestDropSourceCategories.Province:
                        if (dropItem.DropSourceIds.Contains(currentArena.Id))
                        {
                            castedReward = EntityProfilesDb.GetProfile(dropItem.DropId) as RewardProfileBase;

                            if (castedReward != null)
                            {
                                rewardComponents = castedReward.GetReward(
                                    PrilaVo.Framework.Systems.PlayerDataManager.GetPlayerAvatar().GetCurrentLevel(),
                                    true);
                            }
                        }
                        break;
                    case QuestDropSourceCategories.Arena:
                        if (dropItem.DropSourceIds.Contains(currentArena.Id))
                        {
                            castedReward = EntityProfilesDb.GetProfile(dropItem.DropId) as RewardProfileBase;

                            if (castedReward != null)
                            {
                                rewardComponents = castedReward.GetReward(
                                    PrilaVo.Framework.Systems.PlayerDataManager.GetPlayerAvatar().GetCurrentLevel(),
                                    true);
                            }
                        }
                        break;
                    case QuestDropSourceCategories.AllMobs:
                        
                        castedReward = EntityProfilesDb.GetProfile(dropItem.DropId) as RewardProfileBase;
                        if (castedReward != null)
                        {
                            rewardComponents = castedReward.GetReward(PrilaVo.Framework.Systems.PlayerDataManager
                                .GetPlayerAvatar().GetCurrentLevel(), true);
                        }
                        
                        break;
                    case QuestDropSourceCategories.ConcreteMobs:

                       
                        // ConcreteMobs drops are matched against the mobs of this arena, as in GenerateDrop.
                        if (currentArena.GetPossibleMobs(PrilaVo.Framework.Systems.PlayerDataManager.GetPlayerAvatar().GetCurrentLevel()).Any(m => dropItem.DropSourceIds.Contains(m.Id)))
                        {
                            castedReward = EntityProfilesDb.GetProfile(dropItem.DropId) as RewardProfileBase;

                            if (castedReward != null)
                            {
                                rewardComponents = castedReward.GetReward(
                                    PrilaVo.Framework.Systems.PlayerDataManager.GetPlayerAvatar().GetCurrentLevel(),
                                    true);
                            }
                        }
                        
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                possibleDrop.AddRange(rewardComponents);

            }

            // Only rewards whose EntityId resolves to an ItemProfileBase count. A Count target
            // passes on the first such item, so a pool of only currency or stats fails.
            foreach (var reward in possibleDrop)
            {
                var item = EntityProfilesDb.GetProfile(reward.EntityId) as ItemProfileBase;
                if (item != null)
                {
                    if (target.TargetCategory == QuestTargetCategories.Count)
                        return true;

                    if (target.QuestTargetProperty.First == item.Id)
                    {
                        return true;
                    }
                }
                
            }
            
            return false;
        }

        /// <summary>
        /// A Count target always passes. Otherwise the target id must equal the id of the arena
        /// that follows the current one.
        /// </summary>
        private bool CheckArenas(ArenaProfileBase currentArena, QuestTargetComponent target)
        {
            if (target.TargetCategory == QuestTargetCategories.Count)
                return true;

            // When there is no next arena, the lookup gives null and the check fails.
            var nextArena = PrilaVo.Framework.Systems.PlayerDataManager.GetNextArena(currentArena.Id);
            if (nextArena != null)
            {
                if (target.QuestTargetProperty.First == nextArena.Id)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Always false, whatever its inputs.
        /// </summary>
        private bool CheckProvinces(ArenaProfileBase currentArena, QuestTargetComponent target)
        {
            return false;
        }
        
        /// <summary>
        /// Returns the first QuestTypeProfile whose category matches, or null when there is none.
        /// </summary>
        public QuestTypeProfile GetQuestTypeProfile()
        {
            var profile = EntityProfilesDb.GetProfiles<QuestTypeProfile>().FirstOrDefault(x => x.Model.Category == model.Category);
            return profile;
        }
    }
}
