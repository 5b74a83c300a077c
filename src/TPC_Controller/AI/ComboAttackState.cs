/*
 * Plays one AI's attack combo. Each Update picks the next CurrentCombo entry, rolls its chance and
 * fires the matching attack action, then the state leaves through ExitingAttackState. Static state
 * is shared by every AI, so one combo runs at a time, and a new one waits _intervalForCombo
 * seconds after any combo breaks. An OnBeforeAIAttack handler can call TargetDodge to turn a swing
 * into a chase or a miss. The state falls back to waiting on a target's dodge, on a facing target
 * out of range, or when a friendly is in the way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia;
using PeldaTia.Framework.Data;
using PeldaTia.Framework.Data.Properties;


using AttackType = PeldaTia.AttackType;

namespace TPC_Controller.AI
{
    public class ComboAttackState : BaseAttackState
    {
        /// <summary>
        /// Time until which IsAnyoneAttacking stays true after a combo breaks.
        /// </summary>
        private static float nextComboAttackTime = 0f;
        private static List<ComboAttackState> currentAttacks = new List<ComboAttackState>();

        public static Action<AttackAIv2Job> OnStartState;
        public static Action<AttackAIv2Job> OnStopState;
        public static Action<Transform, ComboAttackState> OnBeforeAIAttack;

        /// <summary>
        /// True during the cooldown or while any combo is registered. If the oldest entry's AI
        /// controller is null, that entry is dropped, but this call still returns true.
        /// </summary>
        public static bool IsAnyoneAttacking
        {
            get
            {
                if (nextComboAttackTime > UnityEngine.Time.time)
                    return true;
                if (currentAttacks.Count > 0)
                {
                    if (currentAttacks[0]._attackJob.AiController == null)
                        currentAttacks.RemoveAt(0);
                    return true;
                }
                return false;
            }
        }

        private int _currentStep;
        private int _maxLength;
        private AttackType _actionJob;
        /// <summary>
        /// True when the next Update should pick a new step. False while the chosen attack waits in
        /// JobHandler.
        /// </summary>
        private bool _needInitAction = true;
        private class TargetDodgeData
        {
            public Transform target;
            public bool isSecseful;
            public Vector3 dodgeDirection = Vector3.back;
            public DZInteractiveObject.DodgeInteraction dodgeIntr;
            public TargetDodgeData(Transform t, bool result, Vector3 direction, DZInteractiveObject.DodgeInteraction intr)
            {
                target = t;
                isSecseful = result;
                dodgeDirection = direction;
                dodgeIntr = intr;
            }
        }
        private TargetDodgeData targetDodge = null;

        public ComboAttackState(AttackAIv2Job job, int maxLength = int.MaxValue) : base(job)
        {
            _maxLength = maxLength;
        }

        /// <summary>
        /// Registering first keeps IsAnyoneAttacking true until Break. Zeroing the axes makes the
        /// character stand while attacking.
        /// </summary>
        public override void Start()
        {
            currentAttacks.Add(this);
            base.Start();
            OnStartState?.Invoke(_attackJob);
            TPCGlobalEventSystem.OnMiss += OnDodge;
            _currentStep = 0;
            if (_attackJob.AiController.Human.Actions.Moving.Move != null)
            {
                _attackJob.AiController.Human.Actions.Moving.Move.ForwardAxis = 0;
                _attackJob.AiController.Human.Actions.Moving.Move.StrafeAxis = 0;
            }
        }
        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            Vector3 targetVectorLocal = _attackJob.AiController.transform.InverseTransformPoint(_attackJob.Target.position);
            // After a dodge reply, this moves the character straight toward the dodging target at
            // 5 units per second on the horizontal plane, stopping within 1 unit. This goes on
            // until the dodge has 0.2 s or less left.
            if(targetDodge != null && targetDodge.dodgeIntr.TimeToexit > 0.2f)
            {
                Vector3 dir = targetDodge.target.position - _attackJob.AiController.transform.position;
                dir.y = 0;
                float speed = 5;
                if (dir.magnitude < 1)
                    speed = 0;

                dir.Normalize();
                _attackJob.AiController.transform.position += dir * speed * deltaTime;
                _attackJob.AiController.transform.forward = dir;
                return;
            }
            // A target facing this character ends the combo if it is over 6 units away or more
            // than about 46 degrees off this character's forward (local z of the unit vector below
            // 0.7).
            if(_attackJob.IsTargetLookToMe())
            {
                if (targetVectorLocal.magnitude > 6 || targetVectorLocal.normalized.z < 0.7f)
                {
                    _attackJob.CurrentState = new WaitingAttackState(_attackJob);
                    return;
                }
            }
            if (_attackJob.StrafeDirForFriendly != 0)
            {
                NormalExit();
                return;
            }
            if(!_needInitAction)
            {
                JobHandler();
                return;
            }
               
            // Second is the chance to go on. With 0.8, a roll above 0.8 (about one in five) ends
            // the combo. Running past the last entry ends it too.
            if (_currentStep >= _attackJob.CurrentCombo.Length || _attackJob.CurrentCombo[_currentStep].Second < UnityEngine.Random.value)
            {
                NormalExit();
                return;
            }

            _actionJob = _attackJob.CurrentCombo[_currentStep].First;
            _needInitAction = false;

            // With maxLength 1, the first pick leaves _currentStep at 1 and its attack runs. The
            // second pick makes it 2, and the state exits before that attack fires.
            _currentStep++;
            if (_currentStep > _maxLength)
                NormalExit();
        }
        private void OnDodge(DZInteractiveObject.InteractiveObject reciver, DZInteractiveObject.InteractiveObject source)
        {
            if(reciver == _attackJob.HumanTarget)
            {
                _attackJob.CurrentState = new WaitingAttackState(_attackJob);
            }
        }
        /// <summary>
        /// The first switch waits, retrying each Update, until the action for the chosen type
        /// exists. Types not listed skip the wait and start no attack.
        /// </summary>
        private void JobHandler()
        {
            switch(_actionJob)
            {
                case AttackType.Base:
                    if (_attackJob.AiController.Human.Actions.Attacks.MidleAttack == null)
                        return;
                    break;
                case AttackType.Light:
                    if (_attackJob.AiController.Human.Actions.Attacks.SimpleAttack == null)
                        return;
                    break;
                case AttackType.Heavy:
                    if (_attackJob.AiController.Human.Actions.Attacks.AttackHavy == null)
                        return;
                    break;
            }
            // The else branch clears an earlier reply, so the dodge branch runs only if an
            // OnBeforeAIAttack handler calls TargetDodge during this invoke. On the call after the
            // chase, the reply is cleared and the attack goes ahead.
            if (targetDodge == null)
                OnBeforeAIAttack?.Invoke(_attackJob.AiController.transform, this);
            else
                targetDodge = null;
            if(targetDodge == null)
            {
                switch (_actionJob)
                {
                    case AttackType.Light:
                        _attackJob.AiController.Human.Actions.Attacks.SimpleAttack.StartAction();
                        break;
                    case AttackType.Base:
                        _attackJob.AiController.Human.Actions.Attacks.MidleAttack.StartAction();
                        break;
                    case AttackType.Heavy:
                        _attackJob.AiController.Human.Actions.Attacks.AttackHavy.StartAction();
                        break;
                }
            }
            else
            {
                // On a successful dodge this reports a miss against this AI, makes it dodge in the
                // given direction and runs Break. Otherwise the forward dodge animation plays and
                // Update chases the target.
                if(targetDodge.isSecseful)
                {
                    TPCGlobalEventSystem.OnMiss?.Invoke(DZInteractiveObject.InteractiveObject.Get(targetDodge.target), DZInteractiveObject.InteractiveObject.Get(_attackJob.AiController.transform));
                    _attackJob.AiController.Human.Actions.Moving.Dodge?.OnDodge.Invoke(targetDodge.dodgeDirection);
                    Break();
                }
                else
                {
                    _attackJob.AiController.Human.Data.CurrentAnimationType = TPC_Animator.AnimationType.dodgeForward;
                }
                return;
            }

            _needInitAction = true;

            // After the first attack starts, its attack interactions are aimed at the job's human
            // target.
            if(_currentStep == 1)
            {
                foreach(var i in _attackJob.AiController.Human.ActiveInteractions)
                {
                    var aInter = i as DZInteractiveObject.AttackInteraction;
                    if (aInter != null)
                        aInter.TargetToAttack = _attackJob.HumanTarget;
                    
                }
            }
        }

        /// <summary>
        /// Leaving the shared list and stamping the cooldown lets IsAnyoneAttacking turn false,
        /// _intervalForCombo seconds from now.
        /// </summary>
        public override void Break()
        {
            currentAttacks.Remove(this);
            nextComboAttackTime = Time.time + AttackAIv2Job._intervalForCombo;
            base.Break();
            TPCGlobalEventSystem.OnMiss -= OnDodge;
            OnStopState?.Invoke(_attackJob);
        }

        /// <summary>
        /// base.NormalExit runs Break. The CurrentState setter then calls Break again on this
        /// still-current state before starting ExitingAttackState.
        /// </summary>
        public override void NormalExit()
        {
            base.NormalExit();
            _attackJob.CurrentState = new ExitingAttackState(_attackJob);
        }
        public void TargetDodge(Transform target, bool isSacseful, Vector3 direction, DZInteractiveObject.DodgeInteraction dodgeInter)
        {
            targetDodge = new TargetDodgeData(target, isSacseful, direction, dodgeInter);
        }
    }
}
