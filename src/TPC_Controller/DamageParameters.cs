/*
 * Carries one hit from attacker to victim: source, weapon, target, attack type, damage and push
 * amounts, direction, hit point and crit flag. Damage, push and BlockedByMelee are writable so
 * blocks can reduce or mark the hit; the rest are fixed at construction. TargetBlockers starts
 * empty and is never filled here.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TPC_Controller {
	using DZInteractiveObject;

	public class DamageParameters {
		InteractiveObject _source;
		InteractiveObject _sourceWeapon;
		List<InteractiveObject> _targetBlockers = new List<InteractiveObject>();
		InteractiveObject _target;

		TPCActionAttack.AttackTypes _attackType = TPCActionAttack.AttackTypes.fastAttack;
		float _valueDamag;
		float _valuePush;
		Vector3 _vector;
		Vector3 _point;
		bool _blockedByMelee;

		bool isCrit;

		public DamageParameters(TPCActionAttack.AttackTypes attackType,
		                       InteractiveObject source,
		                       InteractiveObject sourceWeapon,
		                        InteractiveObject target,
		                        float valueDamag,
		                        Vector3 vector,
		                        Vector3 point,
                                bool crit,
                                float valuePush = 0f) {
			_attackType = attackType;
			_sourceWeapon = sourceWeapon;
			_source = source;
			_target = target;
			_valueDamag = valueDamag;
			// Push defaults to 0 when the caller leaves it out.
			_valuePush = valuePush;
			// AttackInteraction passes the normalized attacker-to-target direction.
			// BlockInteraction compares it with the blocker's backward vector.
			_vector = vector;
			_point = point;
            isCrit = crit;
		}

		public InteractiveObject Source { get { return _source; } }

		public InteractiveObject SourceWeapon { get { return _sourceWeapon; } }
		public List<InteractiveObject> TargetBlockers { get { return _targetBlockers; } }

		public InteractiveObject Target { get { return _target; } }

		public float ValueDamag { get { return _valueDamag; } set { _valueDamag = value; } }

		public float ValuePush { get { return _valuePush; } set { _valuePush = value; } }

		public Vector3 Vector { get { return _vector; } }

		public Vector3 Point { get { return _point; } }

		public bool BlockedByMelee { get { return _blockedByMelee; } set { _blockedByMelee = value; } }

		public TPCActionAttack.AttackTypes AttackType { get { return _attackType; } }

		public bool IsCrit { get { return isCrit; } }
	}
}
