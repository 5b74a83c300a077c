/*
 * Holds one unit's list of StatBase objects and routes modifier work to them by stat type. The
 * constructor resets the list and calls the ConfigureStats hook, which does nothing here, so a
 * subclass fills the list, normally through GetOrCreateStatOftype. It then subscribes to the
 * profile's OnChangeStat, so later base-value changes are copied into the matching stat and its
 * modifiers recomputed. Every modifier method finds the stat by type, casts it to IStatModifiable
 * and only logs when the type is missing or not modifiable. The two-argument AddStatModifier also
 * keeps each consumable's fill ratio across the change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Profiles;
using PrilaVo.Framework.Profiles.Stats;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Units;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data
{
    [System.Serializable]
    public abstract class StatCollectionBase
    {
        #region Fields

        /// <summary>
        /// Lookups scan this list in order and return the first stat of a type; only
        /// GetOrCreateStatOftype checks for an existing stat, while CreateStatOfType appends
        /// unconditionally.
        /// </summary>
        [SerializeField]
        protected List<StatBase> stats = new List<StatBase>(10);

        /// <summary>
        /// Assigned only after ConfigureStats has run, so it is still null while the subclass
        /// configures stats; that is why ConfigureStats gets the profile as a parameter.
        /// </summary>
        UnitProfileBase unitProfileBase;

        #endregion

        #region Constructors

        public StatCollectionBase(UnitProfileBase unitProfileBase)
        {
            // The list must exist before ConfigureStats, because CreateStatOfType adds to the
            // field directly.
            InitCollection();
            ConfigureStats(unitProfileBase);
            this.unitProfileBase = unitProfileBase;
            // Subscribing after configuration means the handler never fires on a half-built list;
            // with the default empty ConfigureStats, a null profile throws here.
            this.unitProfileBase.OnChangeStat += UnitProfileBaseOnChangeStat;
        }

        ~StatCollectionBase()
        {
            Release();
        }

        /// <summary>
        /// The profile's event holds the collection, so the finalizer can't run while it is
        /// subscribed; the owner releases it when its character goes.
        /// </summary>
        public void Release()
        {
            // Skips unsubscribing when the profile check fails, so Release can run from the
            // finalizer even if no subscription was made.
            if (unitProfileBase)
                unitProfileBase.OnChangeStat -= UnitProfileBaseOnChangeStat;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Only this property recreates a null list; the methods that read the field directly
        /// expect it to be set.
        /// </summary>
        public List<StatBase> Stats
        {
            get
            {
                if (stats == null)
                {
                    InitCollection();
                }
                return stats;
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Matches the incoming stat profile to a stat by the type in StatModelProperty.First,
        /// overwrites its BaseValue and recomputes its modifiers; changes for types not in this
        /// collection are ignored.
        /// </summary>
        void UnitProfileBaseOnChangeStat(StatProfileBase stat, float value)
        {
            var statsBase = Stats.Find(x => x.Type == stat.Stat.StatModelProperty.First);
            if (statsBase != null)
            {
                statsBase.BaseValue = value;
                UpdateStatModifer(statsBase.Type);
            }
        }

        #endregion

        #region Protected

        protected void InitCollection()
        {
            // Replaces the list rather than clearing it, discarding any stats already held.
            stats = new List<StatBase>();
        }
        /// <summary>
        /// Override to fill the collection; the base version adds no stats.
        /// </summary>
        protected virtual void ConfigureStats(UnitProfileBase unitProfileBase) {}

        /// <summary>
        /// Activator.CreateInstance&lt;T&gt; needs T to have a public parameterless constructor.
        /// The value limit comes from the first stat profile in EntityProfilesDb with the same
        /// type, and it stays at the stat's default when none exists.
        /// </summary>
        protected T CreateStatOfType<T>(StatTypes type) where T : StatBase
        {
            var newStat = Activator.CreateInstance<T>();
            newStat.Type = type;
            var statProfile = EntityProfilesDb.GetProfiles<StatProfileBase>().FirstOrDefault(x => x.Stat.StatModelProperty.First == type);
            if (statProfile)
                newStat.SetStatValueLimit(statProfile.Stat.MaxValue);
            stats.Add(newStat);
            return newStat;
        }

        #endregion

        #region Public

        public void ClearStats()
        {
            stats.Clear();
        }

        public bool HasStatInCollection(StatTypes type)
        {
            // Any stat type is matched here; modifiability is checked by the callers.
            foreach (StatBase mod in stats)
            {
                if (mod.Type == type)
                {
                    return true;
                }
            }
            return false;
        }

        public StatBase GetStatOfType(StatTypes type)
        {
            foreach (StatBase stat in stats)
            {
                if (stat.Type == type)
                {
                    return stat;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null both when the type is absent and when the stat found is not a T.
        /// </summary>
        public T GetStatOfType<T>(StatTypes type) where T : StatBase
        {
            return GetStatOfType(type) as T;
        }

        /// <summary>
        /// If a stat of this type exists but is not a T, a second stat is appended, and the plain
        /// GetStatOfType keeps returning the earlier one. Name is reset to the enum name on every
        /// call.
        /// </summary>
        public T GetOrCreateStatOftype<T>(StatTypes type) where T : StatBase
        {
            T stat = GetStatOfType<T>(type);
            if (stat == null)
            {
                stat = CreateStatOfType<T>(type);
            }
            stat.Name = type.ToString();
            return stat;
        }

        /// <summary>
        /// For example, a consumable with StatValue 100 and CurrentValue 40 stores 0.4; if the
        /// modifier raises StatValue to 150, CurrentValue becomes 60. A StatValue of 0 or less
        /// stores 1, so that consumable is refilled to full. Two consumables with the same type
        /// would make Dictionary.Add throw.
        /// </summary>
        public void AddStatModifier(StatTypes target, StatModifier mod)
        {
            var consumablesActualStatValues = new Dictionary<StatTypes, float>();
            foreach (StatBase stat in Stats)
            {
                var consumable = stat as StatConsumable;
                if (consumable == null) continue;
                
                consumablesActualStatValues.Add(stat.Type, consumable.StatValue > 0 ? consumable.CurrentValue / consumable.StatValue : 1);
            }
            
            // Recomputes the target at once (update true), so the restored current values use the
            // new StatValue.
            AddStatModifier(target, mod, true);
            
            foreach (StatBase stat in Stats)
            {
                var consumable = stat as StatConsumable;
                if (consumable == null) continue;
                
                // Every consumable is rescaled, not only the target, because linked stats can
                // change through the target.
                consumable.CurrentValue = consumable.StatValue * consumablesActualStatValues[consumable.Type];
            }
        }
        /// <summary>
        /// Pass update false to batch several changes and call UpdateStatModifer once afterwards;
        /// failures only log and never throw.
        /// </summary>
        public void AddStatModifier(StatTypes target, StatModifier mod, bool update)
        {
            if (HasStatInCollection(target))
            {
                IStatModifiable modifiable = GetStatOfType(target) as IStatModifiable;
                if (modifiable != null)
                {
                    modifiable.AddModifier(mod);
                    if (update)
                    {
                        modifiable.UpdateModifiers();
                    }
                }
                else
                {
                    Debug.Log(string.Format("[StatCollection] Trying to add Stat Modifier {0} to non modifiable stat", target));
                }
            }
            else
            {
                Debug.Log(string.Format("[StatCollection] Trying to add Stat Modifier to {0}, but collection does not contain that stat", target));
            }
        }

        /// <summary>
        /// Unlike the two-argument add, this leaves the stat's value unrecomputed until an update
        /// call, and consumables are not rescaled.
        /// </summary>
        public void RemoveStatModifier(StatTypes target, StatModifier mod)
        {
            RemoveStatModifier(target, mod, false);
        }

        public void RemoveStatModifier(StatTypes target, StatModifier mod, bool update)
        {
            if (HasStatInCollection(target))
            {
                IStatModifiable modifiable = GetStatOfType(target) as IStatModifiable;
                if (modifiable != null)
                {
                    modifiable.RemoveModifier(mod);
                    if (update)
                    {
                        modifiable.UpdateModifiers();
                    }
                }
                else
                {
                    Debug.Log(string.Format("[StatCollection] Trying to remove Stat Modifier {0} from modifiable stat", target));
                }
            }
            else
            {
                Debug.Log(string.Format("[StatCollection] Trying to remove Stat Modifier from {0}, but collection does not contain that stat", target));
            }
        }

        public void ClearAllStatModifiers()
        {
            ClearAllStatModifiers(false);
        }
        /// <summary>
        /// Goes through ClearStatModifier for each stat, so each stat that is not modifiable logs a
        /// message instead of stopping the loop.
        /// </summary>
        public void ClearAllStatModifiers(bool update)
        {
            foreach (StatBase stat in stats)
            {
                ClearStatModifier(stat.Type, update);
            }
        }
        public void ClearStatModifier(StatTypes target)
        {
            ClearStatModifier(target, false);
        }
        public void ClearStatModifier(StatTypes target, bool update)
        {
            if (HasStatInCollection(target))
            {
                IStatModifiable modifiable = GetStatOfType(target) as IStatModifiable;
                if (modifiable != null)
                {
                    modifiable.ClearModifiers();
                    if (update)
                    {
                        modifiable.UpdateModifiers();
                    }
                }
                else
                {
                    Debug.Log(string.Format("[StatCollection] Trying to clear Stat Modifier {0} from modifiable stat", target));
                }
            }
            else
            {
                Debug.Log(string.Format("[StatCollection] Trying to clear Stat Modifier from {0}, but collection does not contain that stat", target));
            }
        }
        /// <summary>
        /// Logs once for each stat in the list that does not implement IStatModifiable.
        /// </summary>
        public void UpdateAllStatModifiers()
        {
            foreach (StatBase stat in stats)
            {
                UpdateStatModifer(stat.Type);
            }
        }
        /// <summary>
        /// Also runs from the profile change handler after a base value is replaced.
        /// </summary>
        public void UpdateStatModifer(StatTypes target)
        {
            if (HasStatInCollection(target))
            {
                IStatModifiable modifiable = GetStatOfType(target) as IStatModifiable;
                if (modifiable != null)
                {
                    modifiable.UpdateModifiers();
                }
                else
                {
                    Debug.Log(string.Format("[StatCollection] Trying to update Stat Modifier {0} for non modifiable stat", target));
                }
            }
            else
            {
                Debug.Log(string.Format("[StatCollection] Trying to update Stat Modifier for {0}, but collection does not contain that stat", target));
            }
        }
        
        #endregion

    }
}
