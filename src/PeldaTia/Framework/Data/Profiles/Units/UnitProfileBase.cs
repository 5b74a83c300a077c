/*
 * Holds a unit's serialized model and serves it to game code: stat lookups and edits, equipment
 * tied to inventory slots, sound picks by attack type, and a default attack set. Stats and
 * equipment are stored in the model as id pairs and are resolved to profiles through
 * EntityProfilesDb on each call. Inventory events are hooked between OnEnable and OnDisable, so an
 * equipped item whose inventory stack runs out gets unequipped. Stat and equipment changes are
 * announced through OnChangeStat and OnChangeEquipment after the model has been updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Profiles.Stats;
using PeldaTia.Framework.Data.Models.Units;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PeldaTia.Framework.Data.Profiles.Units
{
    public class UnitProfileBase : EntityProfileInGame
    {
        /// <summary>
        /// Raised by SetStatValue and ModifyStatValue with the stat's profile and its resulting
        /// value, not the change applied.
        /// </summary>
        public event Action<StatProfileBase, float> OnChangeStat;
        /// <summary>
        /// Raised by SetEquipment with the slot and the inventory index placed in it, including -1
        /// when called with the default itemId, as OnRemoveItemHandler does.
        /// </summary>
        public event Action<EquipmentSlots, int> OnChangeEquipment;

        [SerializeField] UnitModelBase unit = new UnitModelBase();

        public UnitProfileBase() { }
        public UnitModelBase Unit => unit;

        public bool HasStats()
        {
            return unit.Stats.Count > 0;
        }

        /// <summary>
        /// Paired with OnDisable, which removes the same two handlers, so repeated enable cycles
        /// don't stack subscriptions on the inventory.
        /// </summary>
        void OnEnable()
        {
            unit.Inventory.OnAddItem += OnAddItemHandler;
            unit.Inventory.OnRemoveItem += OnRemoveItemHandler;
        }

        void OnDisable()
        {
            unit.Inventory.OnAddItem -= OnAddItemHandler;
            unit.Inventory.OnRemoveItem -= OnRemoveItemHandler;
        }

        /// <summary>
        /// Runs the base init first, then sets the identifier category to Units and swaps in a
        /// fresh empty model, dropping any stats, inventory and equipment.
        /// </summary>
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            Entity.Identifier.Second = EntityCategories.Units;
            unit = new UnitModelBase();
        }

        /// <summary>
        /// Equipment slots keep an inventory index in Second. The first one pointing at this
        /// inventory slot is reset with -1 once the slot's Second is zero or below. Example: an
        /// item in inventory slot 3 is equipped, its stack is removed down to 0, the equipment slot
        /// is set to -1 and OnChangeEquipment(slot, -1) fires.
        /// </summary>
        void OnRemoveItemHandler(InventorySlotProperty inventorySlot, int amount)
        {
            var item = unit.Equipment.Slots.Find(x => x.Second == inventorySlot.Index);
            if (item != null && inventorySlot.Second <= 0)
            {
                SetEquipment(item.First, -1);
            }
        }

        void OnAddItemHandler(InventorySlotProperty inventorySlot, int amount)
        {
        }

        /// <summary>
        /// Each stat pair (profile id, value) becomes a StatProfileBase key. The stats must resolve
        /// to distinct profiles, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        public Dictionary<StatProfileBase, float> GetStats()
        {
            var stats = new Dictionary<StatProfileBase, float>();
            for (var i = 0; i < Unit.Stats.Count; i++)
            {
                var profile = EntityProfilesDb.GetProfile(Unit.Stats[i].First) as StatProfileBase;
                stats.Add(profile, Unit.Stats[i].Second);
            }
            return stats;
        }

        /// <summary>
        /// itemId is accepted only if some inventory slot has that Index, or if it is -1; any other
        /// id logs an error and leaves the equipment and the listeners untouched.
        /// </summary>
        public void SetEquipment(EquipmentSlots slot, int itemId = -1)
        {
            var inventoryItem = unit.Inventory.Inventory.Find(x => x.Index == itemId);
            if (inventoryItem != null || itemId == -1)
            {
                unit.Equipment.SetSlotItem(slot, itemId);
                OnChangeEquipment?.Invoke(slot, itemId);
                return;
            }
            Debug.LogError($"Item with id: {itemId} not found in inventory");
        }

        public InventorySlotProperty GetInventorySlot(Items.ItemProfileBase profile) => Unit.Inventory.GetItemSlot(profile);
        public InventorySlotProperty GetInventorySlot(int slotId) => Unit.Inventory.Inventory.Find(x => x.Index == slotId);

        /// <summary>
        /// Returns the raw inventory index stored for the slot, which GetEquipmentProfile then
        /// resolves further.
        /// </summary>
        public int GetEquipmentInventoryId(EquipmentSlots slot) => unit.Equipment.GetSlotItem(slot);

        /// <summary>
        /// Reverse lookup: the equipment slot whose stored inventory index equals slot.Index, or
        /// null when no equipped slot uses it.
        /// </summary>
        public EquipmentSlotProperty GetEquipmentSlot(InventorySlotProperty slot)
        {
            var res = Unit.Equipment.Slots.FirstOrDefault(x => x.Second == slot.Index);
            return res;
        }

        /// <summary>
        /// Chain: equipment slot, then inventory index, then inventory slot, whose First.First is
        /// the item profile id. Returns null when no inventory slot has that index or when the
        /// profile is not an ItemProfileBase.
        /// </summary>
        public Items.ItemProfileBase GetEquipmentProfile(EquipmentSlots slot)
        {
            var inventorySlotId = GetEquipmentInventoryId(slot);
            var inventorySlot = Unit.Inventory.Inventory.Find(x => x.Index == inventorySlotId);
            if (inventorySlot == null)
            {
                return null;
            }
            var id = inventorySlot.First.First;
            return EntityProfilesDb.GetProfile(id) as Items.ItemProfileBase;
        }

        /// <summary>
        /// Precondition: Unit.Stats holds an entry whose First equals statProfileId, because the
        /// Find result is used directly; its value is replaced outright.
        /// </summary>
        public void SetStatValue(int statProfileId, float val)
        {
            var stat = Unit.Stats.Find(x => x.First == statProfileId);
            stat.Second = val;
            var p = EntityProfilesDb.GetProfile(stat.First) as StatProfileBase;
            OnChangeStat?.Invoke(p, stat.Second);
        }

        /// <summary>
        /// Adds val to the current value, so a negative val lowers it. Example: a value of 10 with
        /// val -3 becomes 7, and OnChangeStat(profile, 7) fires.
        /// </summary>
        public void ModifyStatValue(int statProfileId, float val)
        {
            var stat = Unit.Stats.Find(x => x.First == statProfileId);
            stat.Second += val;
            var p = EntityProfilesDb.GetProfile(stat.First) as StatProfileBase;

            OnChangeStat?.Invoke(p, stat.Second);
        }

        public AudioClip[] GetHitSounds(AttackType type)
        {
            return Unit.HitSounds.Where(x => x.First == type).Select(x => x.Second).ToArray();
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper one, so with 3 clips the index is 0, 1
        /// or 2. Returns null when no clip is tagged with this type.
        /// </summary>
        public AudioClip GetRandomHitSound(AttackType type)
        {
            var hitSounds = GetHitSounds(type);
            if (hitSounds.Length > 0)
                return hitSounds[Random.Range(0, hitSounds.Length)];
            return null;
        }

        public AudioClip[] GetAttackSounds(AttackType type)
        {
            return Unit.AttackSounds.Where(x => x.First == type).Select(x => x.Second).ToArray();
        }

        /// <summary>
        /// Same selection as GetRandomHitSound, drawn from AttackSounds instead.
        /// </summary>
        public AudioClip GetRandomAttackSound(AttackType type)
        {
            var attackSounds = GetAttackSounds(type);
            if (attackSounds.Length > 0)
                return attackSounds[Random.Range(0, attackSounds.Length)];
            return null;
        }

        public bool HasAttacks()
        {
            return Unit.Attacks.Count > 1;
        }

        public int AttackCount()
        {
            return Unit.Attacks.Count;
        }

        /// <summary>
        /// Clears the attacks, then appends Light 1, Base 0.75, Push 0.45, Heavy 0.35 once per
        /// count. Count 2 gives eight entries in that order twice; count 0 or less leaves the list
        /// empty.
        /// </summary>
        public void AddDefaultAttacks(int count)
        {
            Unit.Attacks.Clear();

            for (var i = 0; i < count; i++)
            {
                var light = new AttackProperty {First = AttackType.Light, Second = 1};
                Unit.Attacks.Add(light);
                var torso = new AttackProperty {First = AttackType.Base, Second = 0.75f};
                Unit.Attacks.Add(torso);
                var push = new AttackProperty {First = AttackType.Push, Second = 0.45f};
                Unit.Attacks.Add(push);
                var heavy = new AttackProperty {First = AttackType.Heavy, Second = 0.35f};
                Unit.Attacks.Add(heavy);
            }
        }
    }
}
