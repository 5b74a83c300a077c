/*
 * Builds RPG engine objects from entity profiles stored in EntityProfilesDb. Generate by id picks
 * a builder from the profile's type. A character is built from a unit profile, gets stat modifiers
 * from altar totems when the profile is an avatar, and then carries each piece of equipment its
 * profile lists. Each piece goes back through the same Generate call. Subscribers to
 * OnGenerateHuman receive each finished character before it is returned.
 */
using System;
using DZ_RPG_Engine;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Project.Features.Stats.Data;
using TPC_Controller;
using UnityEngine;

namespace AdapterRPGtoTPC
{
    public class RPGObjectByDataBaseGenerator
    {
        public RPGObjectByDataBaseGenerator()
        {
        }

        /// <summary>
        /// Raised once for each character that GenerateCharacter builds, after its modifiers and
        /// equipment have been applied.
        /// </summary>
        public static event Action<HumanCharacter> OnGenerateHuman;

        public static RPGGameObject Generate(UnitProfileBase unitProfile)
        {
            return GenerateCharacter(unitProfile);
        }

        /// <summary>
        /// Profile types are tested in the order unit, shield, armor, weapon, and the first match
        /// wins; if none match, the result is null.
        /// </summary>
        public static RPGGameObject Generate(int id)
        {
            var profile = EntityProfilesDb.GetProfile(id);
            if (profile is UnitProfileBase) {
                return GenerateCharacter(id);
            }
            if (profile is ShieldProfileBase) {
                return GenerateShield(id);
            }
            if (profile is ArmorProfileBase) {
                return GenerateArmor(id);
            }
            if (profile is WeaponProfileBase) {
                return GenerateWeapon(id);
            }
            return null;
        }

        private static RPGGameObject GenerateWeapon(int id)
        {
            var weaponProfile = EntityProfilesDb.GetProfile(id) as WeaponProfileBase;
            // Every weapon built here is typed oneHand and is passed its profile's Levels.First.
            return new Weapon(WeaponType.oneHand, weaponProfile, weaponProfile.EntityWithLevel.Levels.First);
        }

        private static RPGGameObject GenerateArmor(int id)
        {
            var armorProfile = EntityProfilesDb.GetProfile(id) as ArmorProfileBase;
            return new ClothArmor(armorProfile);
        }

        private static RPGGameObject GenerateShield(int id)
        {
            var armorProfile = EntityProfilesDb.GetProfile(id) as ShieldProfileBase;
            // Shields are represented as Weapon objects with the shield type.
            return new Weapon(WeaponType.shield, armorProfile, armorProfile.EntityWithLevel.Levels.First);
        }

        private static HumanCharacter GenerateCharacter(int id)
        {
            return GenerateCharacter(EntityProfilesDb.GetProfile(id) as UnitProfileBase);
        }

        private static HumanCharacter GenerateCharacter(UnitProfileBase unitProfile)
        {
            var tempHuman = new HumanCharacter(unitProfile);

            if (unitProfile is AvatarProfileBase)
            {
                var altarStatuses = PrilaVo.Framework.Systems.PlayerDataManager.GetAltarStatuses();
                foreach (var alatarStatus in altarStatuses)
                {
                    // Each altar status's First is looked up as a totem profile, and the kind of
                    // that totem's modifier selects one of four stat modifier classes.
                    var totemProfile = EntityProfilesDb.GetProfile(alatarStatus.First) as TotemProfile;
                    StatModifier statModifier;
                    switch (totemProfile.Totem.Modifier.First)
                    {
                        case StatModifierType.AbsoluteBase:
                            statModifier =
                                new StatModifierBaseAdd(totemProfile.Totem.Modifier.Index, totemProfile.Totem.Modifier.Second);
                            break;
                        case StatModifierType.AbsoluteTotal:
                            statModifier =
                                new StatModifierTotalAdd(totemProfile.Totem.Modifier.Index, totemProfile.Totem.Modifier.Second);
                            break;
                        case StatModifierType.PercentBase:
                            statModifier =
                                new StatModifierBasePercent(totemProfile.Totem.Modifier.Index, totemProfile.Totem.Modifier.Second);
                            break;
                        case StatModifierType.PercentTotal:
                            statModifier =
                                new StatModifierTotalPercent(totemProfile.Totem.Modifier.Index, totemProfile.Totem.Modifier.Second);
                            break;
                        default:
                            // An unknown modifier kind throws, so generating the whole character
                            // fails.
                            throw new ArgumentOutOfRangeException();
                    }

                    // The modifier is registered under its own StatType.
                    tempHuman.StatsController.AddStatModifier(statModifier.StatType, statModifier);
                }
            }

            foreach (var slot in unitProfile.Unit.Equipment.Slots)
            {
                // Slots without an equipment profile are skipped.
                if (unitProfile.GetEquipmentProfile(slot.First) == null) {
                    continue;
                }

                var intrObject = Generate(unitProfile.GetEquipmentProfile(slot.First).Id);
                // Null means Generate has no builder for that profile type, so the item is dropped
                // rather than carried.
                if (intrObject == null) {
                    continue;
                }

                tempHuman.ClosedOnHuman.TryCarryObject(intrObject);
            }

            // Invoking the event with no subscribers would throw a NullReferenceException, so the
            // code checks first.
            if (OnGenerateHuman == null) {
                return tempHuman;
            }

            OnGenerateHuman(tempHuman);
            return tempHuman;
        }

        public static HumanCharacter Weapon(int id, Vector3 position, Quaternion rotation)
        {
            return null;
        }
    }
}
