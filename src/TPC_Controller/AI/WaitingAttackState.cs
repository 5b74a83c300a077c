/*
 * Attack-job state in which an AI fighter closes in on its target and waits for an opening. Start
 * zeroes forward and strafe input, subscribes to the target's OnAddActiveInteraction and picks a
 * random exit time between WaitMinInterval and WaitMaxInterval. Update approaches while out of
 * AttackDist and sidesteps while the job reports a friendly strafe direction; otherwise it calls
 * NormalExit once the exit time passes. NormalExit hands over to PreperingAttackState only when
 * the target is in range, not attacking while facing us, and no ComboAttackState is attacking.
 * Attacks the target starts meanwhile may trigger a block or dodge.
 */
using UnityEngine;
using TPC_Controller.DZInteractiveObject;
using UnityStandardAssets.CrossPlatformInput;
using DZ_RPG_Engine;
using UnityEngine.AI;

namespace TPC_Controller.AI
{
    public class WaitingAttackState : BaseAttackState
    {
        /// <summary>
        /// This is the fixed-time moment when the idle wait ends; it is pushed back while the
        /// fighter is still approaching or strafing.
        /// </summary>
        float _exitTime;
        /// <summary>
        /// This is the object subscribed in Start, kept so unsubscribing reaches that same object.
        /// </summary>
        InteractiveObject _humanTarget;

        public WaitingAttackState(AttackAIv2Job job)
            : base(job)
        {
        }

        public override void Start()
        {
            base.Start();
            if (_attackJob.AiController.Human.Actions.Moving.Move != null)
            {
                _attackJob.AiController.Human.Actions.Moving.Move.ForwardAxis = 0;
                _attackJob.AiController.Human.Actions.Moving.Move.StrafeAxis = 0;
            }
            _humanTarget = _attackJob.HumanTarget;
            _humanTarget.OnAddActiveInteraction += OnTargetAddInteraction;
            ResetExitTime();
        }

        void ResetExitTime()
        {
            _exitTime = Time.fixedTime + Random.Range(_attackJob.WaitMinInterval, _attackJob.WaitMaxInterval);
        }

        /// <summary>
        /// Blocked-strafe timer: it counts up from 0 while the side ray is blocked. Past 2 s it
        /// becomes -2, and while it is negative strafing uses reverseStrafe and counts back up
        /// toward 0.
        /// </summary>
        float reverseStrafeTime = 0;
        float reverseStrafe = 0;

        public override void Update(float deltaTime)
        {
            if (_attackJob.AiController == null)
            {
                return;
            }
            base.Update(deltaTime);
            if (_attackJob.AiController.Human.Actions.Moving.Move != null)
                _attackJob.AiController.Human.Actions.Moving.Move.StrafeAxis = 0;
            if (_attackJob.PathFinder.DistByNav > _attackJob.AttackDist && _attackJob.StrafeDirForFriendly == 0)
            {
                if (_attackJob.AiController.Human.Actions.Moving.Move != null)
                {
                    _attackJob.AiController.Human.Actions.Moving.Move.ForwardAxis = 1;
                    if (_attackJob.PathFinder.DistByNav < _attackJob.AttackDist * 2)
                    {
                        _attackJob.AiController.Human.Actions.Moving.Move.ForwardAxis = 0.5f;
                    }
                }
                ResetExitTime();
            }
            else
            {
                if (_attackJob.AiController.Human.Actions.Moving.Move != null)
                {
                    _attackJob.AiController.Human.Actions.Moving.Move.ForwardAxis = 0;
                }
                if (_attackJob.StrafeDirForFriendly != 0)
                {
                    var strafe = _attackJob.StrafeDirForFriendly;
                    if (reverseStrafeTime < 0)
                    {
                        strafe = reverseStrafe;
                        reverseStrafeTime += deltaTime;
                    }

                    // Ray of length 1 from one unit above the feet toward the strafe side, on
                    // layer mask 1; a hit means something is in the way.
                    if (!Physics.Raycast(_attackJob.AiController.transform.position + Vector3.up, _attackJob.AiController.transform.right * strafe, 1, 1))
                    {
                        if (_attackJob.AiController.Human.Actions.Moving.Move != null)
                            _attackJob.AiController.Human.Actions.Moving.Move.StrafeAxis = strafe;
                    }
                    else if (reverseStrafeTime >= 0)
                    {
                        reverseStrafeTime += deltaTime;
                        // After more than 2 s of blocked rays, the direction flips for the next 2
                        // s.
                        if (reverseStrafeTime > 2)
                        {
                            reverseStrafeTime = -2;
                            reverseStrafe = -strafe;
                        }
                    }

                    ResetExitTime();
                }
                else
                {
                    reverseStrafeTime = 0;
                    if (_attackJob.AiController.Human.Actions.Moving.Move != null)
                        _attackJob.AiController.Human.Actions.Moving.Move.StrafeAxis = 0;
                    // The wait can expire only while the fighter stands still with no friendly
                    // strafe.
                    if (_exitTime < Time.fixedTime)
                    {
                        NormalExit();
                    }
                }
            }
        }

        public override void NormalExit()
        {
            base.NormalExit();
            // forceMode recomputes the route now, so DistByNav is current rather than up to half a
            // second old.
            _attackJob.PathFinder.GetNavMoveDirectionToPoint(_attackJob.Target.position, true);
            if (_attackJob.PathFinder.DistByNav > _attackJob.AttackDist)
            {
                ResetExitTime();
                return;
            }
            // If the target faces us within range and is already attacking, keep waiting so that
            // attack can be blocked or dodged.
            if (IsTargetCanAttackMy())
            {
                foreach (var intr in _attackJob.HumanTarget.ActiveInteractions)
                {
                    if (intr is AttackInteraction)
                    {
                        ResetExitTime();
                        return;
                    }
                }
               
            }
            // While another fighter attacks, the exit time is not reset, so the next idle Update
            // tries again.
            if (!ComboAttackState.IsAnyoneAttacking)
            {
                if (_attackJob.AiController.Human.Actions.Moving.Move != null)
                {
                    _attackJob.AiController.Human.Actions.Moving.Move.ForwardAxis = 0.0f;
                    _attackJob.AiController.Human.Actions.Moving.Move.StrafeAxis = 0;
                }
                // The wind-up state goes on to the combo.
                _attackJob.CurrentState = new PreperingAttackState(_attackJob);
                if (_attackJob.AiController.Human.Actions.Attacks.BlockStop != null)
                    _attackJob.AiController.Human.Actions.Attacks.BlockStop.StartAction();
            }
        }

        public override void Break()
        {
            base.Break();
            // Break drops the subscription made in Start.
            _humanTarget.OnAddActiveInteraction -= OnTargetAddInteraction;
        }

        void OnTargetAddInteraction(Interaction intr)
        {
            // The handler unsubscribes itself once the job, its controller or its target is gone.
            if (_attackJob == null || _attackJob.AiController == null || _attackJob.HumanTarget == null)
            {
                _humanTarget.OnAddActiveInteraction -= OnTargetAddInteraction;
                return;
            }
            if (intr is AttackInteraction)
            {
                AttackReaction();
            }
        }

        bool IsTargetCanAttackMy()
        {
            // The fighter must be within range and more than 120° apart from the target in forward
            // direction; opposite forward vectors give 180°.
            if (_attackJob.PathFinder.DistByNav < _attackJob.AttackDist && Vector3.Angle(_attackJob.AiController.Human.ObjTransform.forward, _attackJob.Target.forward) > 120)
            {
                return true;
            }
            return false;
        }

        void AttackReaction()
        {
            if (IsTargetCanAttackMy())
            {
                ResetExitTime();
                // One roll is split across consecutive bands. With ChanceToBlock 0.3,
                // ChanceToDodge 0.2 and ChanceToDodgeBack 0.2, a roll of 0.1 blocks and 0.4 dodges
                // sideways. A roll of 0.6 dodges back (0.6 - 0.3 - 0.2 = 0.1), and 0.8 does
                // nothing.
                float chance = Random.value;
                if (chance < _attackJob.ChanceToBlock)
                {
                    if (_attackJob.AiController.Human.Actions.Attacks.BlockStart != null)
                        _attackJob.AiController.Human.Actions.Attacks.BlockStart.StartAction();
                }
                else
                {
                    chance -= _attackJob.ChanceToBlock;
                    if (chance < _attackJob.ChanceToDodge)
                    {
                        if (_attackJob.AiController.Human.Actions.Moving.Dodge != null)
                        {
                            // Left or right with equal odds.
                            if (Random.value > 0.5f)
                            {
                                _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.left);
                            }
                            else
                            {
                                _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.right);
                            }
                        }
                    }
                    else
                    {
                        chance -= _attackJob.ChanceToDodge;
                        if (chance < _attackJob.ChanceToDodgeBack)
                        {
                            if (_attackJob.AiController.Human.Actions.Moving.Dodge != null)
                            {
                                _attackJob.AiController.Human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.back);
                            }
                        }
                    }
                }
            }
        }
    }
}
