/*
 * Shields a human with either a melee weapon or cloth armor; each constructor sets only one of
 * them. While active, the master's movement axes are clamped to 0.5. A weapon block also keeps
 * asking for the block animation whenever another animation has replaced it. RecalculateDamag
 * lowers a DamageParameters passed in by the attacker's prediction: armor first, then the weapon.
 * A weapon block breaks when the master starts a TakeInteraction.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject {
	public class BlockInteraction : Interaction {
		MeleeWeapon _meleeWeapon;
		ClothArmor _clothArmor;
		private Human _hum;

		public System.Action OnDamage;
		float _deleyForSetAnimation;
		float _multiplier = 1;

		bool _animateble = true;

		public BlockInteraction(Human masterObject, MeleeWeapon submessiveObject, bool animateble = true) :
			base(masterObject, submessiveObject) { _hum = masterObject; _animateble = animateble;_meleeWeapon = submessiveObject; }

		/// <summary>
		/// Armor blocks keep _animateble true and leave _hum unset.
		/// </summary>
		public BlockInteraction(Human masterObject, ClothArmor submessiveObject) :
			base(masterObject, submessiveObject) { _clothArmor = submessiveObject; }

		public MeleeWeapon MeleeWeapon { get { return _meleeWeapon; } }
		public ClothArmor ClothArmor { get { return _clothArmor; } }

		public float Multiplier { get { return _multiplier; } set { _multiplier = value; } }
		protected override void VirtualStart() {
			if (_meleeWeapon != null)
				SetAnimation();
			(MasterObject as Human).Data.MoveAxis.ClampAxis = 0.5f;
		}

		protected override void VirtualBreak() {
			base.VirtualBreak();
			(MasterObject as Human).Data.MoveAxis.ClampAxis = 1f;
			if (!_animateble)
				return;
			if ((MasterObject as Human).Data.CurrentAnimationType == TPC_Animator.AnimationType.blockBySwordExit)
				(MasterObject as Human).Data.CurrentAnimationType = TPC_Animator.AnimationType.none;
			(MasterObject as Human).Data.CurrentAnimationType = TPC_Animator.AnimationType.blockBySwordExit;
		}

		private void SetAnimation() {
			if (!_animateble)
				return;
			if ((MasterObject as Human).Data.CurrentAnimationType == TPC_Animator.AnimationType.blockBySword)
				(MasterObject as Human).Data.CurrentAnimationType = TPC_Animator.AnimationType.none;
			(MasterObject as Human).Data.CurrentAnimationType = TPC_Animator.AnimationType.blockBySword;
		}

		protected override void OnAddInteractionOnMaster(Interaction intr) {
			// Picking something up cancels a weapon block; armor blocks ignore it.
			if (intr is TakeInteraction && _clothArmor == null)
				Break();
		}
		public override void Update(float deltaTime) {
			base.Update(deltaTime);

			if (_meleeWeapon != null) {
				// A pending 0.5 s countdown re-requests the block animation when it expires. A new
				// countdown starts only when the current animation is neither the block nor a hit
				// reaction, sword attack or preparing state.
				if (_deleyForSetAnimation > 0) {
					_deleyForSetAnimation -= deltaTime;
					if (_deleyForSetAnimation <= 0)
						SetAnimation();
				} else if ((MasterObject as Human).Data.CurrentAnimationType != TPC_Animator.AnimationType.blockBySword &&
					(MasterObject as Human).Data.CurrentAnimationType != TPC_Animator.AnimationType.reciveDamage &&
					(MasterObject as Human).Data.CurrentAnimationType != TPC_Animator.AnimationType.reciveMediumDamage &&
					(MasterObject as Human).Data.CurrentAnimationType != TPC_Animator.AnimationType.reciveBigDamage &&
					(MasterObject as Human).Data.CurrentAnimationType != TPC_Animator.AnimationType.attackBySwordToLeft &&
					(MasterObject as Human).Data.CurrentAnimationType != TPC_Animator.AnimationType.attackBySwordToRight &&
					(MasterObject as Human).Data.CurrentAnimationType != TPC_Animator.AnimationType.attackBySwordToForward &&
					(MasterObject as Human).Data.CurrentAnimationType != TPC_Animator.AnimationType.preparingAttackBySword)
					_deleyForSetAnimation = 0.5f;
				else // already blocking
					_deleyForSetAnimation = 0;
			}
		}

		public void RecalculateDamag(DamageParameters damag) {
			// Weapon blocks act only on hits whose direction lies within BlockAngle of the
			// blocker's backward vector, that is, hits coming from the front. Armor blocks ignore
			// the angle.
			if (_meleeWeapon != null && Vector3.Angle(damag.Vector, -MasterObject.ObjTransform.forward) > _meleeWeapon.BlockAngle)
				return;
			float oldDamage = damag.ValueDamag;
			// Расчет с учетом блокировки для доспехов
			if (_clothArmor != null) {
				Debug.Log("Calculate cloth armor block damage reduction");
				// Armor is applied before the weapon, so the weapon sees the armor-reduced value.
				// Push drops by half the scaled armor power; for example, BlockPower 10 with
				// multiplier 1 removes 5.
				damag.ValueDamag = MathFunctions.ArmorRecalculateDamageValue(damag.ValueDamag, _clothArmor.BlockPower * _multiplier);
				Debug.Log(string.Format("Damage is now: {0}", damag.ValueDamag));
				damag.ValuePush -= _clothArmor.BlockPower * _multiplier / 2;
			}
			// Расчет с учетом блокировки для оружия
			if (_meleeWeapon != null) {
				Debug.Log("Calculate cloth melee weapon block damage reduction");
				damag.ValueDamag = MathFunctions.WeaponRecalculateDamageValue(damag.ValueDamag, _meleeWeapon.CurrentBlockPower * _multiplier);
				Debug.Log(string.Format("Damage is now: {0}", damag.ValueDamag));
				// Block power drains by the damage as it was before any reduction in this call.
				// Predictions drain it too.
				_meleeWeapon.CurrentBlockPower -= oldDamage;
			}

			// OnDamage fires on every call that passes the angle check, whether or not damage
			// reaches zero.
			if (OnDamage != null)
				OnDamage();
			if (damag.ValueDamag <= 0)
				OnBlockHit();
		}

		private void OnBlockHit() {
			if (this.MeleeWeapon == null && !_animateble)
				return;
		}
	}
}
