/*
 * Readies a sword attack on a human. On start it breaks weapon blocks and any attack the master
 * has running, then sets the preparing animation. It ends itself after 5 seconds of fixed time and
 * sets the exit animation on break. An AttackInteraction that starts on the same master breaks it
 * first.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject {
	public class AttackPreperingInteraction : Interaction {
		private float _exitTime;

		public AttackPreperingInteraction(Human masterObject, MeleeWeapon submessiveObject) :
			base(masterObject, submessiveObject) {  }

		protected override void VirtualStart() {
			foreach (Interaction intr in MasterObject.ActiveInteractions) {
				BlockInteraction block = intr as BlockInteraction;
				if (block != null && block.MeleeWeapon != null)
					block.Break();

				AttackInteraction attack = intr as AttackInteraction;
				if (attack != null)
					attack.Break();
			}
			(MasterObject as Human).Data.CurrentAnimationType = TPC_Animator.AnimationType.preparingAttackBySword;
			// The deadline is an absolute fixed-time stamp, compared in Update against
			// Time.fixedTime.
			_exitTime = Time.fixedTime + 5.0f;
		}

		public override void Update(float deltaTime) {
			base.Update(deltaTime);
			if (Time.fixedTime > _exitTime)
				Break();
		}

		protected override void VirtualBreak() {
			(MasterObject as Human).Data.CurrentAnimationType = TPC_Animator.AnimationType.preparingAttackBySwordExit;
		}
	}
}
