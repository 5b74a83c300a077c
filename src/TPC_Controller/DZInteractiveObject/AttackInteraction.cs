/*
 * Runs one melee attack by a human with a weapon, timed by two countdowns: a damage delay and a
 * total attack duration, both divided by the speed multiplier and clamped. Start, through
 * VirtualStart, checks that the ragdoll is animated, breaks any preparing interaction and weapon
 * blocks on the attacker, and sets the animator speed and trigger. Each fixed step Update counts
 * both timers down. When the delay first reaches zero it looks for the nearest human in front,
 * settles dodges and head-on clashes, turns the attacker and starts a DamageInteraction.
 * PredictDamageParams builds the same hit in advance, with a longer reach and block reductions
 * applied.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject {
	public class AttackInteraction : Interaction {
		MeleeWeapon _meleeWeapon;
		public System.Action<DamageParameters> ExternalDamagHandler;
		public bool IsCrit;

		float _timeDamageDelay;
		float _timeAttackDuration;
		bool _damageReciveComplited;

		float _powerMultiplier = 1;
		float _speedMultiplier = 1;
		float _moveSpeed = 1;

		TPCActionAttack.AttackTypes _attackType;

		InteractiveObject _targetToAttack;

		public AttackInteraction(Human masterObject, MeleeWeapon submessiveObject, TPCActionAttack.AttackTypes attackType) :
			base(masterObject, submessiveObject) {
			_attackType = attackType;
			_meleeWeapon = submessiveObject;
		}
		public MeleeWeapon MeleeWeapon { get { return _meleeWeapon; } }
		public TPCActionAttack.AttackTypes AttackType { get { return _attackType; } }

		public float PowerMultiplier { get { return _powerMultiplier; } set { _powerMultiplier = value; } }
		public float SpeedMultiplier { get { return _speedMultiplier; } set { _speedMultiplier = value; } }
		public float TimeDamageDelay { get { return _timeDamageDelay; } }

		/// <summary>
		/// Before the hit lands this is the reciprocal of the clamped delay set in VirtualStart.
		/// Once damage is marked done it drops to 0.
		/// </summary>
		public float MoveSpeed { get { if (_damageReciveComplited) return 0f; return _moveSpeed; } }

		public bool DamageReciveComplited { get { return _damageReciveComplited; } set { _damageReciveComplited = value; } }

		public InteractiveObject TargetToAttack { get { return _targetToAttack; } set { _targetToAttack = value; if (_targetToAttack == null) return; } }
		protected override void VirtualStart() {
			// Only an animated ragdoll may attack. Break runs right after Start has registered the
			// interaction, so the attack is fully undone.
			if ((MasterObject as Human).Data.CurrentRagdollState != DataTPC.RagdollState.animated) {
				Break();
				return;
			}
			if (TPCGlobalEventSystem.OnStartAttack != null)
				TPCGlobalEventSystem.OnStartAttack(this);
			_damageReciveComplited = false;
			// Example: DamageDelay 0.6 with SpeedMultiplier 2 gives 0.3 before the clamp.
			_timeDamageDelay = MathFunctions.WeaponAttackDelayClamper(_meleeWeapon.DamageDelay / _speedMultiplier);
			_moveSpeed = 1 / _timeDamageDelay;
			_timeAttackDuration = MathFunctions.WeaponAttackDurationClamper(_meleeWeapon.AttackDuration / _speedMultiplier);
			// ActiveInteractions returns an array copy, so breaking interactions inside this loop
			// does not disturb it.
			foreach (Interaction intr in MasterObject.ActiveInteractions) {
				if (intr is AttackPreperingInteraction)
					intr.Break();
				BlockInteraction block = intr as BlockInteraction;
				if (block != null && block.MeleeWeapon != null)
					block.Break();
			}

			(MasterObject as Human).Data.AnimatorTPC.SetFloat("AttackSpeedMultiplier", 1 / _timeAttackDuration);
			SetAnimation();
		}

		private void SetAnimation() {
			switch (_attackType) {
				case TPCActionAttack.AttackTypes.midleAttack:
					(MasterObject as Human).Data.AnimatorTPC.SetTrigger("SimpleAttack");
					break;
				case TPCActionAttack.AttackTypes.fastAttack:
					(MasterObject as Human).Data.AnimatorTPC.SetTrigger("SimpleAttack");
					return;
				case TPCActionAttack.AttackTypes.havyAttack:
					(MasterObject as Human).Data.AnimatorTPC.SetTrigger("SimpleAttack");
					break;
				case TPCActionAttack.AttackTypes.kick:
					(MasterObject as Human).Data.AnimatorTPC.SetTrigger("PushAttack");
					break;
			}
		}

		protected override void VirtualBreak() {
			base.VirtualBreak();
		}

		public override void Update(float deltaTime) {
			base.Update(deltaTime);
			this._timeAttackDuration -= deltaTime;
			// The duration is checked before the damage timer, so a duration shorter than the
			// delay ends the attack without any hit.
			if (_timeAttackDuration < 0) {
				Break();
				return;
			}
			if (_timeDamageDelay > 0) {
				_timeDamageDelay -= deltaTime;

				// The flag limits each attack to one hit. A head-on clash with another attack can
				// also set it early, and then no damage is dealt.
				if (_timeDamageDelay <= 0 && !_damageReciveComplited) {
					_damageReciveComplited = true;
					var closestHuman = GetClosestItemToDamage();
					bool needSendMissMessage = false;
					// needSendMissMessage is true only when the assigned target is dodging at the
					// moment of impact.
					if (_targetToAttack != null) {
						foreach (Interaction intr in _targetToAttack.ActiveInteractions)
							if (intr is DodgeInteraction) {
								needSendMissMessage = true;
								break;
							}
					}

					// Nobody is in reach and the assigned target was dodging, so the attack counts
					// as a miss and does nothing more.
					if (closestHuman == null && _targetToAttack != null && needSendMissMessage)  // промах
					{
						if (TPCGlobalEventSystem.OnMiss != null)
							TPCGlobalEventSystem.OnMiss(_targetToAttack, MasterObject);
						return;
					}
					if (closestHuman != null) {
						// Проверяем встречные движения
						// т.е. можем что-нибудь перехватить или увернуться на урон
						foreach (Interaction crossInt in InteractiveObject.Get(closestHuman).ActiveInteractions) {
							DodgeInteraction crossDodge = crossInt as DodgeInteraction;
							// Each dodge on the victim rolls against its own ChanceToDodge. On
							// success the target is cleared, but a miss event goes out only if the
							// assigned target was dodging.
							if (crossDodge != null && Random.value <= crossDodge.ChanceToDodge) {
								_targetToAttack = null;
								if (TPCGlobalEventSystem.OnMiss != null && needSendMissMessage)
									TPCGlobalEventSystem.OnMiss(InteractiveObject.Get(closestHuman), MasterObject);
								return;
							}
							AttackInteraction crossAttack = crossInt as AttackInteraction;
							if (crossAttack != null && !crossAttack.DamageReciveComplited) {
								// An angle above 120 degrees means the two attackers face roughly
								// opposite ways. Both attacks are marked done, so neither deals
								// damage, and each side starts a backward dodge. The event point
								// is half a unit ahead of the attacker and one unit up.
								if (Vector3.Angle(crossAttack.MasterObject.ObjTransform.forward, MasterObject.ObjTransform.forward) > 120f) {
									if (TPCGlobalEventSystem.OnSyncroneAttacks != null)
										TPCGlobalEventSystem.OnSyncroneAttacks((MasterObject.ObjTransform.position + Vector3.up) + MasterObject.ObjTransform.forward * 0.5f);
									crossAttack.DamageReciveComplited = true;
									_damageReciveComplited = true;
									new DodgeInteraction(MasterObject as Human, Vector3.back).Start();
									new DodgeInteraction(crossAttack.MasterObject as Human, Vector3.back).Start();
									return;
								}
							}
						}

						// The attacker snaps to face the victim before damage is applied.
						TurnToTarget(closestHuman);
						var human = InteractiveObject.Get(closestHuman) as Human;
						if (human != null) {
							var dz = new DamageInteraction(this, CreatDamageParams(human), MasterObject as Human, human);
							dz.Start();
						}
					}
				}
			}
		}

		private void TurnToTarget(Transform t) {
			var rel = MasterObject.ObjTransform.InverseTransformPoint(t.position);
			// Turns about the up axis by the angle between forward and the local direction to the
			// target. The sign comes from local x, so a target on the right (x > 0) gives a
			// positive turn.
			MasterObject.ObjTransform.Rotate(MasterObject.ObjTransform.up, Vector3.Angle(rel.normalized, Vector3.forward) * (rel.x>0?1:-1), Space.World);
		}

		private Transform GetClosestItemToDamage(float attackDistMultiplier = 1) {
			Human result = null;
			if (MasterObject == null || MasterObject.ObjTransform == null)
				return null;

			// The sphere is centred one unit up along the attacker's up axis. Its radius is
			// AttackDistance times the multiplier, for example 2 × 1.3 = 2.6 for predictions.
			Collider[] hitCols = Physics.OverlapSphere(MasterObject.ObjTransform.position + MasterObject.ObjTransform.up, _meleeWeapon.AttackDistance * attackDistMultiplier);
			foreach (Collider hit in hitCols) {
				Human itemToDamage = InteractiveObject.Get(hit.transform) as Human;
				if (itemToDamage != null && itemToDamage.ObjTransform != null &&
					itemToDamage.ObjTransform != MasterObject.ObjTransform &&
					itemToDamage.ObjTransform != SubmessiveObject.ObjTransform) {// obstacles check
					// The ray uses layer mask 1, which is Unity's Default layer. Any hit between
					// the two visible positions skips this candidate.
					if (Physics.Raycast(MasterObject.GetVisiblePos(),
						(itemToDamage.GetVisiblePos() - MasterObject.GetVisiblePos()).normalized,
						(itemToDamage.GetVisiblePos() - MasterObject.GetVisiblePos()).magnitude,
						1))
						continue;
					// attack angle check:
					Vector3 targetDir = MasterObject.ObjTransform.InverseTransformPoint(itemToDamage.ObjTransform.position);
					// Both branches give 15, so a candidate counts only within 15 degrees of the
					// local forward axis.
					float attackAngle = 15;
					if (targetDir.z < 1)
						attackAngle = 15;
					if (Vector3.Angle(targetDir.normalized, Vector3.forward) < attackAngle) {
						// A candidate replaces the result when there is no result yet, when the
						// current result is dead, or when the candidate is alive and closer. A
						// living target therefore wins over a dead one.
						if (result == null || (itemToDamage.Data.CurrentRagdollState != DataTPC.RagdollState.dead && Vector3.Distance(itemToDamage.ObjTransform.position, MasterObject.ObjTransform.position) < Vector3.Distance(result.ObjTransform.position, MasterObject.ObjTransform.position)) ||
						result.Data.CurrentRagdollState == DataTPC.RagdollState.dead)
							result = itemToDamage;
					}
				}
			}
			if (result == null)
				return null;
			return result.ObjTransform;
		}

		private DamageParameters CreatDamageParams(Human human) {
			if (human == null)
				return null;
			Vector3 direction = (human.ObjTransform.position - MasterObject.ObjTransform.position).normalized;
			DamageParameters damage = null;
			// Damage is AttackPower × PowerMultiplier (10 × 1.5 = 15), and push is scaled the same
			// way. The direction is the normalized attacker-to-victim vector, and the hit point is
			// the victim's spine bone.
			damage = new DamageParameters(_attackType , MasterObject, _meleeWeapon, human, _meleeWeapon.AttackPower * _powerMultiplier, direction, human.Data.AnimatorTPC.GetBoneTransform(HumanBodyBones.Spine).position, IsCrit, _meleeWeapon.PushPower * _powerMultiplier);
			return damage;
		}

		public DamageParameters PredictDamageParams(out Human human) {
			DamageParameters retValue = null;
			human = null;
			var closestHuman = GetClosestItemToDamage(1.3f);//чтобы начинать блокировать чуть раньше введеного значения AttackDistance оружия
			if (closestHuman == null)
				return null;
			human = InteractiveObject.Get(closestHuman) as Human;
			retValue = CreatDamageParams(human);
			if (retValue == null)
				return null;
			// Расчет с учетом блокировки
			foreach (Interaction intr in human.ActiveInteractions) {
				if (intr is BlockInteraction)
					(intr as BlockInteraction).RecalculateDamag(retValue);
			}
			return retValue;
		}
	}
}
