/*
 * Base serializable data for a unit, extending EntityModelExt with a category, stats, inventory,
 * leveling, equipment, attack entries, and hit and attack sound lists. A new instance starts with
 * category None, empty components and ten attack entries.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.Stats;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Units
{
    [Serializable]
    public class UnitModelBase : EntityModelExt
    {
        public UnitModelBase()
        {
            unitCategory = UnitCategory.None;
            stats = new List<StatProperty>();
            inventory = new InventoryComponent();
            leveling = new LevelingProperty();
            equipment = new EquipmentComponent();

            // Adds ten entries, each an AttackProperty of AttackType.Base with value 1.0. The
            // attacks field initializer runs before this constructor body, which is why attacks is
            // already a list here. Without that initializer, Add would throw
            // NullReferenceException.
            for (var i = 0; i < 10; i++)
            {
                var attackProperty = new AttackProperty(AttackType.Base, 1d);
                attacks.Add(attackProperty);
            }
        }

        [SerializeField] private UnitCategory unitCategory;
        [SerializeField] private List<StatProperty> stats;
        [SerializeField] private InventoryComponent inventory;
        [SerializeField] private LevelingProperty leveling;
        [SerializeField] private EquipmentComponent equipment;
        [SerializeField] private List<AttackProperty> attacks = new List<AttackProperty>();
        [SerializeField] private List<UnitAttackSoundProperty> hitSounds = new List<UnitAttackSoundProperty>();
        [SerializeField] private List<UnitAttackSoundProperty> attackSounds = new List<UnitAttackSoundProperty>();

        public UnitCategory UnitCategory { get => unitCategory; set => unitCategory = value; }
        public List<StatProperty> Stats { get => stats; set => stats = value; }
        public InventoryComponent Inventory { get => inventory; set => inventory = value; }
        public LevelingProperty Leveling { get => leveling; set => leveling = value; }
        /// <summary>
        /// The getter creates and stores a new EquipmentComponent whenever the field is null,
        /// including after null was set or left by deserialization, so reads never return null.
        /// </summary>
        public EquipmentComponent Equipment { get => equipment == null ? equipment = new EquipmentComponent() : equipment; set => equipment = value; }
        public List<AttackProperty> Attacks => attacks;
        public List<UnitAttackSoundProperty> HitSounds => hitSounds;
        public List<UnitAttackSoundProperty> AttackSounds => attackSounds;
    }
}
