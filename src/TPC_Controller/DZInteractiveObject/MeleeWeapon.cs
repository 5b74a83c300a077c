/*
 * Holds a melee weapon's combat figures and drives its trail renderer from the attack interactions
 * it takes part in. Active AttackInteraction entries are mirrored in a private list as they are
 * added and removed. Update shows the trail while that list is non-empty. Each addition picks the
 * red crit gradient or the default gradient, depending on whether any listed attack is a crit.
 * Both gradients are built from the renderer's own gradient whenever a renderer is found or
 * assigned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class MeleeWeapon : TakebleObject
    {
        float _attackDistance = 1.5f;
        float _attackPower = 1;
        float _pushPower;
        float _attackDuration = 1;
        float _damageDelay = 0.3f;
        float _blockAngle = 30;
        float _maxBlockPower = 1f;
        /// <summary>
        /// Starts at 0 and is changed only through CurrentBlockPower. That property clamps at 0 but
        /// has no upper bound, so MaxBlockPower is not enforced here.
        /// </summary>
        float _currentBlockPower;

        float _trailOffDelay;
        float _trailOnDelay;

        TrailRenderer _trailRender = null;
        Gradient defaultGradient = null;
        Gradient critGradient = null;
        List<AttackInteraction> _attacksActive = new List<AttackInteraction>();

        /// <summary>
        /// pushPower defaults to 0. The trail renderer is looked up among the children; with a null
        /// transform there is no trail, and all trail code is skipped.
        /// </summary>
        public MeleeWeapon(float attackDistance, float attackPower, float attackDuration, float damageDelay, float blockAngle, float blockPower, Transform takebleObjectTransform, float pushPower = 0) : base(takebleObjectTransform)
        {
            _attackDistance = attackDistance;
            _attackPower = attackPower;
            _attackDuration = attackDuration;
            _damageDelay = damageDelay;
            _pushPower = pushPower;
            _blockAngle = blockAngle;
            _maxBlockPower = blockPower;

            if (takebleObjectTransform != null)
            {
                _trailRender = takebleObjectTransform.GetComponentInChildren<TrailRenderer>();
            }
            InitTrial();
        }

        public float AttackDistance => _attackDistance;
        public float AttackPower => _attackPower;
        public float PushPower => _pushPower;
        public float AttackDuration => _attackDuration;
        public float DamageDelay => _damageDelay;
        public float BlockAngle => _blockAngle;
        public float MaxBlockPower => _maxBlockPower;
        public float CurrentBlockPower
        {
            get
            {
                return _currentBlockPower;
            }
            set
            {
                _currentBlockPower = value;
                // Negative results become 0. For example, 0.4 minus a 0.7 hit stores 0.
                if (_currentBlockPower < 0)
                {
                    _currentBlockPower = 0;
                }
            }
        }

        public TrailRenderer TrailRender
        {
            get
            {
                return _trailRender;
            }
            set
            {
                // Reassigning the same non-null renderer does nothing. Any other value, null
                // included, re-runs InitTrial, which keeps the old gradients when given null.
                if (_trailRender != null && _trailRender == value)
                    return;

                _trailRender = value;
                InitTrial();
            }
        }

        /// <summary>
        /// Builds critGradient as a copy of the default gradient with every color key turned red at
        /// its original time, keeping the alpha keys and the blend mode.
        /// </summary>
        private void InitTrial()
        {
            if (_trailRender != null)
            {
                defaultGradient = _trailRender.colorGradient;
                critGradient = new Gradient();
                // Gradient.alphaKeys and colorKeys return copies, so the alpha loop below does not
                // change critGradient. Only the key assignments do.
                critGradient.alphaKeys = defaultGradient.alphaKeys;
                critGradient.colorKeys = defaultGradient.colorKeys;
                for (int i = 0; i < critGradient.alphaKeys.Length; i++)
                {
                    critGradient.alphaKeys[i].alpha = 1;
                }
                GradientColorKey[] key = new GradientColorKey[critGradient.colorKeys.Length];
                for (int i = 0; i < critGradient.colorKeys.Length; i++)
                {
                    key[i] = new GradientColorKey(Color.red, critGradient.colorKeys[i].time);
                }
                critGradient.colorKeys = key;
                critGradient.mode = defaultGradient.mode;
            }
        }

        public override void AddActiveInteraction(Interaction interaction)
        {
            base.AddActiveInteraction(interaction);
            AttackInteraction attack = interaction as AttackInteraction;
            if (attack != null)
            {
                _attacksActive.Add(attack);
                // The gradient is re-evaluated only here, on addition. Removing a crit attack
                // leaves the red gradient in place until the next attack is added.
                CheckCritAttacks();
            }
        }

        public override void RemoveActiveInteraction(Interaction interaction)
        {
            base.RemoveActiveInteraction(interaction);
            AttackInteraction attack = interaction as AttackInteraction;
            if (attack != null)
            {
                _attacksActive.Remove(attack);
            }
        }

        void CheckCritAttacks()
        {
            if (_trailRender == null)
                return;
            // A single crit among the active attacks is enough for the red trail.
            foreach (var attack in _attacksActive)
            {
                if (attack.IsCrit)
                {
                    _trailRender.colorGradient = critGradient;
                    return;
                }

            }
            _trailRender.colorGradient = defaultGradient;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if (_trailRender == null)
                return;

            // A trail time of 0.2 seconds keeps a short streak while attacking. Setting 0 before
            // disabling gives trail points no lifetime.
            if (_attacksActive.Count > 0)
            {
                _trailRender.enabled = true;
                _trailRender.time = 0.2f;
            }
            else
            {
                _trailRender.time = 0f;
                _trailRender.enabled = false;
            }
        }
    }
}
