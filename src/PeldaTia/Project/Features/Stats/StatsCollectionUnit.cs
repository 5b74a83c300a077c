/*
 * Builds a unit's stats from the entries in its profile's Unit.Stats. For each entry the stat
 * profile is looked up, and the category stored in StatModelProperty.Index selects the stat class.
 * Dependant and consumable stats get one linker per link property, each pointing at an attribute
 * stat. If that attribute is missing, GetOrCreateStatOftype creates it, so entries can appear in
 * any order.
 */
using PeldaTia.Project.Features.Stats.Data;

namespace PeldaTia.Project.Features.Stats
{
    using System;
    using System.Collections.Generic;
    using PrilaVo.Framework.Profiles.Stats;
    using PeldaTia.Framework.Data.Profiles;
    using PeldaTia.Framework.Data.Profiles.Units;
    using PeldaTia.Framework.Data.Properties;

    [System.Serializable]
    public class StatsCollectionUnit : StatCollectionBase
    {
        #region Constructors

        public StatsCollectionUnit(UnitProfileBase unitProfileBase)
            : base(unitProfileBase)
        {
        }

        #endregion

        #region Protected

        protected override void ConfigureStats(UnitProfileBase profileBase)
        {
            foreach (StatProperty stat in profileBase.Unit.Stats)
            {
                // A profile that is not a StatProfileBase becomes null here, and reading its Stat
                // on the next line throws.
                StatProfileBase statProfileBase = EntityProfilesDb.GetProfile(stat.First) as StatProfileBase;
                switch (statProfileBase.Stat.StatModelProperty.Index)
                {
                    // Misc entries create no stat.
                    case StatsCategories.Misc:
                        break;
                    case StatsCategories.Attributes:
                        StatAttribute statAttribute = GetOrCreateStatOftype<StatAttribute>(statProfileBase.Stat.StatModelProperty.First);
                        statAttribute.BaseValue = stat.Second;
                        break;
                    case StatsCategories.Dependants:
                        StatDependant statDependant = GetOrCreateStatOftype<StatDependant>(statProfileBase.Stat.StatModelProperty.First);
                        statDependant.BaseValue = stat.Second;
                        foreach (StatLinkProperty link in statProfileBase.Stat.StatModelProperty.Second)
                        {
                            // A linked attribute created here has no base value yet; a later
                            // Attributes entry with the same type sets BaseValue on this same
                            // instance.
                            statDependant.AddLinker(new StatLinkerBase(GetOrCreateStatOftype<StatAttribute>(link.First), link.Second));
                        }
                        break;
                    case StatsCategories.Consumables:
                        StatConsumable statConsumable = GetOrCreateStatOftype<StatConsumable>(statProfileBase.Stat.StatModelProperty.First);
                        statConsumable.BaseValue = stat.Second;
                        foreach (StatLinkProperty link in statProfileBase.Stat.StatModelProperty.Second)
                        {
                            statConsumable.AddLinker(new StatLinkerBase(
                                GetOrCreateStatOftype<StatAttribute>(link.First), link.Second));
                        }
                        // Runs after all linkers are attached, so any maximum it reads already
                        // includes their contribution.
                        statConsumable.SetCurrentValueToMax();
                        break;
                    default:
                        // An unknown category throws out of the constructor and leaves the
                        // collection unfinished.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Each modifier goes through the ratio-preserving overload, so consumables are rescaled
        /// once per modifier.
        /// </summary>
        public void AddModifiers(List<StatModifier> modifiers)
        {
            foreach (StatModifier modifier in modifiers)
            {
                AddStatModifier(modifier.StatType, modifier);
            }
        }

        #endregion

    }
}
