/*
 * Adds a PvP reaction layer beside the AI's current attack state. After more than three linked
 * hits it picks, with a health-based chance, a counterattack or a defence sub-state. A
 * counterattack dodges around until the target turns away or 2 s pass, then forces an unlimited
 * combo. Defence blocks or dodges until the hits stop or the target moves off.
 */
using UnityEngine;

namespace TPC_Controller.AI
{
    public class PvPAttackState : BaseAttackState
    {
        private float _chanceConterAttack = 1;

        private enum SubStates { none, conterAttack, defence }
        private SubStates _currentState; 
        private float _timer;

        public PvPAttackState(AttackAIv2Job job) : base(job)
        {
        }
        public override void Start()
        {
            base.Start();
        }

        public override void Break()
        {
            base.Break();
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            RecalcChances();
            // The condition holds on every frame of the 2 s window, so the roll repeats each
            // frame. A counterattack can replace defence, but defence never replaces a
            // counterattack.
            if(_attackJob.DamagesComboCounter > 3 && Time.time < _attackJob.LastDamageTime + AttackAIv2Job._intervalForCombo)
            {
                if (_chanceConterAttack > Random.value)
                    StartConterAttack();
                else
                    StartBlockDodge();
            }

            UpdateLogic(deltaTime);
        }
        /// <summary>
        /// Lower health lowers the counterattack chance and leaves more rolls to defence. Example:
        /// health 0.4 gives 0.7, so about 30% of rolls pick defence. At 0.75 and above every roll
        /// counterattacks.
        /// </summary>
        private void RecalcChances()
        {
            if (_attackJob.CurrentHealthNormalized < 0.25f)
                _chanceConterAttack = 0.8f;
            else if (_attackJob.CurrentHealthNormalized < 0.5f)
                _chanceConterAttack = 0.7f;
            else if (_attackJob.CurrentHealthNormalized < 0.75f)
                _chanceConterAttack = 0.6f;
            else
                _chanceConterAttack = 1;
        }

        private void StartConterAttack()
        {
            if (_currentState != SubStates.conterAttack)
            {
                _timer = 0;
                _currentState = SubStates.conterAttack;
            }
        }
        /// <summary>
        /// Entered only from none. Half the time it also starts a block.
        /// </summary>
        private void StartBlockDodge()
        {
            if (_currentState == SubStates.none)
            {
                _timer = 0;
                _currentState = SubStates.defence;
                if (Random.value > 0.5f)
                    _attackJob.AiController.Human.Actions.Attacks.BlockStart?.StartAction();
            }
        }

        private void UpdateLogic(float deltaTime)
        {
            if (_currentState == SubStates.none)
                return;
            switch (_currentState)
            {
                // While another AI holds the combo slot or the target is out of range nothing
                // happens, but _timer still grows, so the 2 s limit includes that waiting.
                case SubStates.conterAttack:
                    if (ComboAttackState.IsAnyoneAttacking)
                        break;
                    if (_attackJob.PathFinder.DistByNav > _attackJob.AttackDist)
                        break;
                    if (!_attackJob.IsTargetLookToMe() || _timer > 2)
                    {
                        if (!(_attackJob.CurrentState is ComboAttackState))
                            _attackJob.CurrentState = new ComboAttackState(_attackJob, int.MaxValue);
                        _currentState = SubStates.none;
                    }
                    else
                    {
                        // Each Update here may dodge: above 0.66 left, above 0.33 right, else
                        // back, about a third each.
                        if(_attackJob.AiController.Human.Actions.Moving.Dodge != null && !(_attackJob.CurrentState is ComboAttackState))
                        {
                            var chance = Random.value;
                            if(chance > 0.66f)
                                _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.left);
                            else if(chance > 0.33f)
                                _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.right);
                            else
                                _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.back);

                        }
                    }
                    break;
                case SubStates.defence:
                    // Defence ends, and the block is stopped, once 1.5 s pass with no hit or the
                    // nav path exceeds three times AttackDist.
                    if (_attackJob.LastDamageTime < Time.time - 1.5f || _attackJob.PathFinder.DistByNav > _attackJob.AttackDist * 3)
                    {
                        _currentState = SubStates.none;
                        _attackJob.AiController.Human.Actions.Attacks.BlockStop?.StartAction();
                    }
                    else
                    {
                        // A character with no block action dodges at random each Update instead.
                        if(_attackJob.AiController.Human.Actions.Attacks.BlockStart == null && _attackJob.AiController.Human.Actions.Moving.Dodge != null)
                        {
                            var chance = UnityEngine.Random.value;
                            if (chance > 0.66f)
                                _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.left);
                            else if (chance > 0.33f)
                                _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.right);
                            else
                                _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.back);

                        }
                    }
                    break;
            }
            // Reset to 0 on entering a sub-state.
            _timer += deltaTime;


        }

        
    }
}
