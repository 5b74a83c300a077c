/*
 * Turns RPG engine data objects into scene objects wrapped as TPC interactive objects. Spawn
 * dispatches on the runtime type. Cloth armor gets an empty transform, a character is instantiated
 * from its art prefab and wired to its controller and an adapter, and a weapon is built from a
 * base asset plus its model. Each spawned object takes its Position and Orientation from the data.
 * The armor and weapon paths also attach an RPGGOContainer that points back to the source data.
 */
using AdapterRPGtoTPC;
using DownTheRiver;
using DZ_RPG_Engine;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;
using Weapon = DZ_RPG_Engine.Weapon;
using ClothArmor = DZ_RPG_Engine.ClothArmor;

namespace AdapterRPGtoTPC
{
    public class SpawnerRPGObjects
    {
        public SpawnerRPGObjects()
        {
        }

        /// <summary>
        /// Through the using aliases, Weapon and ClothArmor here are the DZ_RPG_Engine types; any
        /// other type returns null.
        /// </summary>
        public static InteractiveObject Spawn(RPGGameObject rpgGameObject)
        {
            if (rpgGameObject is HumanCharacter) {
                return SpawnHuman(rpgGameObject as HumanCharacter);
            }

            if (rpgGameObject is Weapon) {
                return SpawnWeapon(rpgGameObject as Weapon);
            }

            if (rpgGameObject is ClothArmor) {
                return SpawnCloth(rpgGameObject as ClothArmor);
            }

            return null;
        }

        private static InteractiveObject SpawnCloth(ClothArmor clothData)
        {
            var tempObjTransform = new GameObject("ClothArmor").transform;
            tempObjTransform.position = clothData.Position;
            tempObjTransform.rotation = clothData.Orientation;

            // This is the controller-side ClothArmor, built from the profile id and armor power;
            // the destroyer component on the new GameObject holds it.
            var result = new TPC_Controller.DZInteractiveObject.ClothArmor(clothData.EntityProfile.Id, clothData.ArmorPower, tempObjTransform);
            tempObjTransform.gameObject.AddComponent<InteractiveObjectDestroyer>().IntrObject = result;
            tempObjTransform.gameObject.AddComponent<RPGGOContainer>().RpgGameObject = clothData;
            return result;
        }

        private static InteractiveObject SpawnHuman(HumanCharacter humanData)
        {
            var humanPrefab = humanData.EntityProfile.EntityWithArt.Prefab.Second.transform.gameObject;
            // A body equipment profile, when present, replaces the character's own art prefab.
            if ((humanData.EntityProfile as UnitProfileBase).GetEquipmentProfile(EquipmentSlots.Body) != null) {
                humanPrefab = (humanData.EntityProfile as UnitProfileBase).GetEquipmentProfile(EquipmentSlots.Body)
                    .EntityWithArt.Prefab.Second;
            }

            var instantiatedHuman = CharacterBuilderStatic.Creat(humanPrefab);
            instantiatedHuman.position = humanData.Position;
            instantiatedHuman.rotation = humanData.Orientation;

            var tpcController = instantiatedHuman.GetComponentInChildren<TPCController>();
            // The controller is initialised before InteractiveObject.Get below looks up its
            // transform.
            tpcController.Init();
            // The adapter is added to the Animator's GameObject, not to the spawned root.
            var instantiatedHumanAdapter = instantiatedHuman.GetComponentInChildren<Animator>().transform.gameObject.AddComponent<HumanAdapter>();

            instantiatedHumanAdapter.HumanRPGObject = humanData;
            // A negative mask is rebuilt from Strength: above 10 adds bits 0 and 3, above 11 adds
            // bit 2, and above 14 adds bit 1. Strength 12 gives 1+8+4 = 13, Strength 15 gives 15,
            // and 10 or less leaves 0. A mask that is already zero or more is kept.
            if (instantiatedHumanAdapter.HumanRPGObject.AILevelMask < 0) {
                instantiatedHumanAdapter.HumanRPGObject.AILevelMask = 0;

                if (instantiatedHumanAdapter.HumanRPGObject.Strength > 10) {
                    instantiatedHumanAdapter.HumanRPGObject.AILevelMask += (int) Mathf.Pow(2, 0);
                    instantiatedHumanAdapter.HumanRPGObject.AILevelMask += (int) Mathf.Pow(2, 3);
                }

                if (instantiatedHumanAdapter.HumanRPGObject.Strength > 11) {
                    instantiatedHumanAdapter.HumanRPGObject.AILevelMask += (int) Mathf.Pow(2, 2);
                }

                if (instantiatedHumanAdapter.HumanRPGObject.Strength > 14) {
                    instantiatedHumanAdapter.HumanRPGObject.AILevelMask += (int) Mathf.Pow(2, 1);
                }
            }

            var result = InteractiveObject.Get(tpcController.transform);
            if (humanData.ControlledByPlayer) {
                // Searches from the parent of the controller's transform and tags only the first
                // child named Head.
                foreach (var resTransform in result.ObjTransform.parent.GetComponentsInChildren<Transform>())
                {
                    if (resTransform.name == "Head") {
                        resTransform.gameObject.tag = "Player";
                        break;
                    }
                }

                // Camera.main is null when no enabled camera is tagged MainCamera; otherwise the
                // camera rig's root moves to the spawn pose.
                if (Camera.main != null) {
                    Camera.main.transform.root.position = humanData.Position;
                    Camera.main.transform.root.rotation = humanData.Orientation;
                }
            }

            return result;
        }

        private static InteractiveObject SpawnWeapon(Weapon weaponData)
        {
            Transform instantiatedWeapon = null;
            Transform resourceWeaponAsset = null;
            Transform prefab = null;

            // These defaults, a 40 degree angle and a duration of 2, stay in effect for types the
            // switch does not change.
            var angleToColider = 40f;
            var damageDuration = 2f;

            prefab = weaponData.EntityProfile.EntityWithArt.Prefab.Second.transform;

            switch (weaponData.Weapon_Type) {
                case WeaponType.oneHand:
                        resourceWeaponAsset = TPCComponentsAsset.Instance.BaseOneHandMeleeWeapons.transform;
                        damageDuration = 1.5f;
                    break;
                case WeaponType.twoHand:
                        // A two-handed weapon swaps the art prefab for one looked up by profile id
                        // and sets no base asset, so it takes the direct instantiation branch.
                        prefab = TPCComponentsAsset.Instance.TwoHandMeeleWeapons[weaponData.EntityProfile.Id];
                        damageDuration = 1.5f;
                    break;
                case WeaponType.shield:
                    resourceWeaponAsset = TPCComponentsAsset.Instance.BaseShield.transform;
                    // A shield's duration is its mass, and its angle widens to 90.
                    damageDuration = weaponData.Mass;
                    angleToColider = 90f;
                    break;
                default:
                    break;
            }

            if (resourceWeaponAsset != null) {
                instantiatedWeapon = MonoBehaviour.Instantiate(resourceWeaponAsset, weaponData.Position, weaponData.Orientation);
                // The art model replaces the first child named modelPivot, using that child's
                // parent and local pose, and the placeholder is destroyed. If there is no such
                // child, the base asset stays without a model.
                foreach (var resTransform in instantiatedWeapon.GetComponentsInChildren<Transform>()) {
                    if (resTransform.name == "modelPivot") {
                        var tempWepTransform = MonoBehaviour.Instantiate(prefab, resTransform.parent);
                        tempWepTransform.localPosition = resTransform.localPosition;
                        tempWepTransform.localRotation = resTransform.localRotation;
                        MonoBehaviour.Destroy(resTransform.gameObject);
                        break;
                    }
                }
            } else {
                instantiatedWeapon = MonoBehaviour.Instantiate(prefab, weaponData.Position, weaponData.Orientation);
            }
            var damageLength = 0f;
            // Profiles that are not WeaponProfileBase leave the length at 0.
            if (weaponData.EntityProfile is WeaponProfileBase) {
                damageLength = (weaponData.EntityProfile as WeaponProfileBase).Weapon.Damage.AttackDuration;
            }

            // The instantiated object must already carry an InteractiveObjectDestroyer. Distance
            // and power come from the weapon's length and mass, and half the attack duration is
            // passed next to the full value.
            instantiatedWeapon.GetComponent<InteractiveObjectDestroyer>().IntrObject =
                new MeleeWeapon(MathFunctions.WeaponAttackDistance((float) weaponData.Length),
                    MathFunctions.WeaponAttackPower((float) weaponData.Length, (float) weaponData.Mass), damageLength,
                    damageLength / 2f, angleToColider, damageDuration, instantiatedWeapon, 0f);

            instantiatedWeapon.gameObject.AddComponent<RPGGOContainer>().RpgGameObject = weaponData;

            return InteractiveObject.Get(instantiatedWeapon);
        }
    }
}
