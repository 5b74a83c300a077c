/*
 * Holds the AI in an attack wind-up before a combo. It starts the prepering action and waits
 * PreperingAttackDelay, with no delay when the target does not face it, then enters a full combo.
 * While waiting it watches the target's interactions. A melee block within range is answered with
 * a single-attack combo, and a dodge ends the wind-up early.
 */
using UnityEngine;

namespace TPC_Controller.AI
{
    public class PreperingAttackState : BaseAttackState
    {
        public static System.Action<AttackAIv2Job> OnStartPreperingAttack;
        public static System.Action<AttackAIv2Job> OnStopPreperingAttack;

        private float _exitTime;

        public PreperingAttackState(AttackAIv2Job job) : base(job)
        {
        }
        public override void Start()
        {
            base.Start();
            OnStartPreperingAttack?.Invoke(_attackJob);
            _exitTime = Time.fixedTime + _attackJob.PreperingAttackDelay;
            if (!_attackJob.IsTargetLookToMe())
                _exitTime = Time.fixedTime;
           if(_attackJob.AiController.Human.Actions.Attacks.StartPrepering != null)
                _attackJob.AiController.Human.Actions.Attacks.StartPrepering.StartAction();
            // Removed again in Break and in BlockReaction.
            _attackJob.HumanTarget.OnAddActiveInteraction += OnTargetAddInteraction;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            if(_attackJob.StrafeDirForFriendly != 0)
            {
                _attackJob.AiController.Human.Actions.Attacks.StopPrepering?.StartAction();
                _attackJob.CurrentState = new WaitingAttackState(_attackJob);
                return;
            }
            // The comparison is strict, so a zero delay still waits for Time.fixedTime to advance.
            if(Time.fixedTime > _exitTime)
            {
                NormalExit();
                return;
            }

        }
        private void OnTargetAddInteraction(DZInteractiveObject.Interaction intr)
        {
            // Reactions count only within attack range by nav path and while the target faces this
            // AI.
            if (_attackJob.PathFinder.DistByNav > _attackJob.AttackDist || !_attackJob.IsTargetLookToMe())
                return;
            {
                

                    var interb = intr as DZInteractiveObject.BlockInteraction;
                if (interb != null)
                {
                    if (interb.MeleeWeapon != null)
                        BlockReaction();
                }
                var interd = intr as DZInteractiveObject.DodgeInteraction;
                if (interd != null)
                    DodgeReaction();
            }
        }
        private void BlockReaction()
        {
            if (ComboAttackState.IsAnyoneAttacking)
                return;
            _attackJob.AiController.Human.Actions.Attacks.StopPrepering?.StartAction();
            _attackJob.CurrentState = new ComboAttackState(_attackJob, 1);
            _attackJob.HumanTarget.OnAddActiveInteraction -= OnTargetAddInteraction;
        }
        private void DodgeReaction()
        {
            NormalExit();
        }
        /// <summary>
        /// If another AI holds the combo slot, no new state is set. This state stays current with
        /// its exit time passed, so it calls NormalExit again each Update until the slot frees.
        /// </summary>
        public override void NormalExit()
        {
            base.NormalExit();
            if (!ComboAttackState.IsAnyoneAttacking)
                _attackJob.CurrentState = new ComboAttackState(_attackJob);

        }

        public override void Break()
        {
            _attackJob.HumanTarget.OnAddActiveInteraction -= OnTargetAddInteraction;
            base.Break();
            _attackJob.AiController.Human.Actions.Attacks.StopPrepering?.StartAction();
            OnStopPreperingAttack?.Invoke(_attackJob);
        }
    }
}
