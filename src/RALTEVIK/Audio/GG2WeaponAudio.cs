/*
 * Turns combat events from TPCGlobalEventSystem into one-shot sounds, kept as a single instance
 * that survives scene loads. Each handler resolves the event's source transform to a
 * HumanCharacter through RPGGOTransformsManager. It then takes clips from that unit's profile or
 * from its equipped weapon or shield profile. Sounds play with AudioSource.PlayClipAtPoint at the
 * attacker's or target's position, at GameManager's sound volume.
 */
using DZ_RPG_Engine;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using System.Linq;
using TPC_Controller;
using UnityEngine;
using DZInteractiveObject = TPC_Controller.DZInteractiveObject;

namespace RALTEVIK.Audio
{
	public class GG2WeaponAudio : MonoBehaviour
	{

		[SerializeField]
		private AudioClip parryClip;
		private static GG2WeaponAudio instance;
		public static GG2WeaponAudio Instance => instance;

		private void Awake()
		{
			// A later copy destroys its own GameObject and returns before subscribing, so only the
			// surviving instance attaches these handlers.
			if (instance != null)
			{
				Destroy(gameObject);
				return;
			}

			instance = this;
			DontDestroyOnLoad(gameObject);

			TPCGlobalEventSystem.OnDamage += OnDamage;
			TPCGlobalEventSystem.OnBlock += OnBlock;
			TPCGlobalEventSystem.OnMiss += OnMiss;
			TPCGlobalEventSystem.OnSyncroneAttacks += OnSyncroneAttacks;
			TPCGlobalEventSystem.OnPush += OnPush;
			TPCGlobalEventSystem.OnStartAttack += OnStartAttack;
		}

		private void OnStartAttack(DZInteractiveObject.AttackInteraction obj)
		{
			HumanCharacter source = AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(obj.MasterObject.ObjTransform) as HumanCharacter;
			UnitProfileBase sourceData = source.UnitProfile;
			AudioClip clip = null;
			// Only fast, middle and heavy attacks and kicks choose a clip, mapped to Light, Base,
			// Heavy and Push. Block and heavy-preparation states leave the clip null, and nothing
			// plays.
			switch (obj.AttackType)
			{
				case TPCActionAttack.AttackTypes.startBlock:
					break;

				case TPCActionAttack.AttackTypes.stopBlock:
					break;

				case TPCActionAttack.AttackTypes.fastAttack:
					clip = sourceData.GetRandomAttackSound(AttackType.Light);
					break;

				case TPCActionAttack.AttackTypes.midleAttack:
					clip = sourceData.GetRandomAttackSound(AttackType.Base);
					break;

				case TPCActionAttack.AttackTypes.havyAttack:
					clip = sourceData.GetRandomAttackSound(AttackType.Heavy);
					break;

				case TPCActionAttack.AttackTypes.startPreperingHeavyAttack:
					break;

				case TPCActionAttack.AttackTypes.stopPreperingHeavyAttack:
					break;

				case TPCActionAttack.AttackTypes.kick:
					clip = sourceData.GetRandomAttackSound(AttackType.Push);
					break;
			}
			// A UnityEngine.Object converts to false when it is null or destroyed, so a missing
			// clip is skipped.
			if (clip) AudioSource.PlayClipAtPoint(clip, obj.MasterObject.ObjTransform.position, GameManager.Instance.Audio.SoundVolume);
		}

		private void OnPush(DamageParameters arg1, DZInteractiveObject.InteractiveObject arg2)
		{
			HumanCharacter source = AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(arg1.Source.ObjTransform) as HumanCharacter;
			UnitProfileBase sourceData = source.UnitProfile;
			// A push plays a random shield hit sound at the attacker; a unit without a shield
			// stays silent.
			ShieldProfileBase shieldProfile = sourceData.GetEquipmentProfile(EquipmentSlots.Shield) as ShieldProfileBase;
			if (shieldProfile != null)
			{
				// Random.Range with int arguments excludes the upper bound, so the index falls in
				// 0 to Count-1; Second holds the clip.
				AudioClip clip = shieldProfile.Weapon.HitSounds[Random.Range(0, shieldProfile.Weapon.HitSounds.Count())].Second;
				AudioSource.PlayClipAtPoint(clip, arg1.Source.ObjTransform.position, GameManager.Instance.Audio.SoundVolume);
			}
		}
		private void OnSyncroneAttacks(Vector3 obj)
		=> AudioSource.PlayClipAtPoint(parryClip, obj, GameManager.Instance.Audio.SoundVolume);

		private void OnMiss(DZInteractiveObject.InteractiveObject arg1, DZInteractiveObject.InteractiveObject arg2)
		{
			HumanCharacter source = AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(arg1.ObjTransform) as HumanCharacter;
			UnitProfileBase sourceData = source.UnitProfile;
			// The weapon is searched in the order MainArm, HeavyWeapon, RangeWeapon, and the first
			// profile found is used.
			WeaponProfileBase weaponProfile = sourceData.GetEquipmentProfile(EquipmentSlots.MainArm) as WeaponProfileBase;
			if (weaponProfile == null)
				weaponProfile = sourceData.GetEquipmentProfile(EquipmentSlots.HeavyWeapon) as WeaponProfileBase;
			if (weaponProfile == null)
				weaponProfile = sourceData.GetEquipmentProfile(EquipmentSlots.RangeWeapon) as WeaponProfileBase;
			if (weaponProfile != null)
			{
				AudioClip clip = weaponProfile.Weapon.MissSounds[Random.Range(0, weaponProfile.Weapon.MissSounds.Count())].Second;
				AudioSource.PlayClipAtPoint(clip, arg1.ObjTransform.position, GameManager.Instance.Audio.SoundVolume);
			}
			else
			{
				// Only a unit without any weapon profile falls back to its shield's miss sounds.
				ShieldProfileBase shieldProfile = sourceData.GetEquipmentProfile(EquipmentSlots.Shield) as ShieldProfileBase;
				if(shieldProfile != null)
				{
					AudioClip clip = shieldProfile.Weapon.MissSounds[Random.Range(0, shieldProfile.Weapon.MissSounds.Count())].Second;
					AudioSource.PlayClipAtPoint(clip, arg1.ObjTransform.position, GameManager.Instance.Audio.SoundVolume);
				}
			}
		}
		private void OnBlock(DamageParameters arg1, DZInteractiveObject.InteractiveObject arg2)
		{
			HumanCharacter source = AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(arg1.Source.ObjTransform) as HumanCharacter;
			UnitProfileBase sourceData = source.UnitProfile;
			WeaponProfileBase weaponProfile = sourceData.GetEquipmentProfile(EquipmentSlots.MainArm) as WeaponProfileBase;
			if (weaponProfile == null)
				weaponProfile = sourceData.GetEquipmentProfile(EquipmentSlots.HeavyWeapon) as WeaponProfileBase;
			if (weaponProfile == null)
				weaponProfile = sourceData.GetEquipmentProfile(EquipmentSlots.RangeWeapon) as WeaponProfileBase;
			// A unit without a weapon profile plays no blocked hit sound.
			if (weaponProfile == null)
				return;
			// The blocked hit sound plays at the attacker's position, not at the blocker's.
			AudioClip clip = weaponProfile.Weapon.HitBlockedSounds[Random.Range(0, weaponProfile.Weapon.HitBlockedSounds.Count())].Second;
			AudioSource.PlayClipAtPoint(clip, arg1.Source.ObjTransform.position, GameManager.Instance.Audio.SoundVolume);
		}

		private void OnDamage(DamageParameters arg1, DZInteractiveObject.InteractiveObject arg2)
		{
			HumanCharacter source = AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(arg1.Source.ObjTransform) as HumanCharacter;
			UnitProfileBase sourceData = source.UnitProfile;
			AudioClip clip = null;
			// Picks a fixed entry of the weapon's HitSounds by attack strength: 0 for fast, 1 for
			// middle, 2 for heavy.
			int weaponIndex = 0;
			switch (arg1.AttackType)
			{
				case TPCActionAttack.AttackTypes.startBlock:
					break;

				case TPCActionAttack.AttackTypes.stopBlock:
					break;

				case TPCActionAttack.AttackTypes.fastAttack:
					clip = sourceData.GetRandomHitSound(AttackType.Light);
					weaponIndex = 0;
					break;

				case TPCActionAttack.AttackTypes.midleAttack:
					clip = sourceData.GetRandomHitSound(AttackType.Base);
					weaponIndex = 1;
					break;

				case TPCActionAttack.AttackTypes.havyAttack:
					clip = sourceData.GetRandomHitSound(AttackType.Heavy);
					weaponIndex = 2;
					break;

				case TPCActionAttack.AttackTypes.startPreperingHeavyAttack:
					break;

				case TPCActionAttack.AttackTypes.stopPreperingHeavyAttack:
					break;

				// A kick plays the shield hit sound at the attacker and the push hit clip at the target.
				case TPCActionAttack.AttackTypes.kick:
					clip = sourceData.GetRandomHitSound(AttackType.Push);
					ShieldProfileBase shieldProfile = sourceData.GetEquipmentProfile(EquipmentSlots.Shield) as ShieldProfileBase;
					if (shieldProfile != null)
					{
						AudioClip c = shieldProfile.Weapon.HitSounds[Random.Range(0, shieldProfile.Weapon.HitSounds.Count())].Second;
						AudioSource.PlayClipAtPoint(c, arg1.Source.ObjTransform.position, GameManager.Instance.Audio.SoundVolume);
					}
					if (clip) AudioSource.PlayClipAtPoint(clip, arg2.ObjTransform.position, GameManager.Instance.Audio.SoundVolume);
					// Returning here keeps the weapon hit sound below from playing for kicks.
					return;
			}
			WeaponProfileBase weaponProfile = sourceData.GetEquipmentProfile(EquipmentSlots.MainArm) as WeaponProfileBase;
			if (weaponProfile == null)
				weaponProfile = sourceData.GetEquipmentProfile(EquipmentSlots.HeavyWeapon) as WeaponProfileBase;
			if (weaponProfile == null)
				weaponProfile = sourceData.GetEquipmentProfile(EquipmentSlots.RangeWeapon) as WeaponProfileBase;
			// The Count check keeps the clamp below from producing index -1.
			if (weaponProfile != null && weaponProfile.Weapon.HitSounds.Count > 0)
			{
				// Clamps the index to the last entry. For example, a heavy attack (index 2) with
				// only two HitSounds plays entry 1.
				if (weaponIndex >= weaponProfile.Weapon.HitSounds.Count)
					weaponIndex = weaponProfile.Weapon.HitSounds.Count - 1;
				AudioClip c = weaponProfile.Weapon.HitSounds[weaponIndex].Second;
				AudioSource.PlayClipAtPoint(c, arg1.Source.ObjTransform.position, GameManager.Instance.Audio.SoundVolume);
			}
			// The profile's hit clip plays at the target, while the weapon sound above plays at
			// the attacker.
			if (clip)
			{
				AudioSource.PlayClipAtPoint(clip, arg2.ObjTransform.position, GameManager.Instance.Audio.SoundVolume);
			}
		}
	}
}
