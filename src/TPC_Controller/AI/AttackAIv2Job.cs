/*
 * Runs one AI character's melee fight against Target as a state machine. Update advances the
 * current BaseAttackState, rechecks once a second whether a listed friendly is in the way, and
 * steers the turn axis. States read the tunables exposed here and switch by assigning
 * CurrentState. Hits taken are counted into a combo counter that can set off a dodge, a one-attack
 * combo or a block. In PvP mode a PvPAttackState runs beside the current state. Break undoes the
 * subscription and move block that Start adds.
 */
using UnityEngine;

namespace TPC_Controller.AI
{
    public class AttackAIv2Job : AbstractAttackAiJob
    {
        [SerializeField] private Transform[] _friandly = new Transform[0];
        [SerializeField] private float _waitMaxInterval = 5;
        [SerializeField] private float _waitMinInterval = 0f;
        [SerializeField] private float _waitOnExitMaxInterval = 5;
        [SerializeField] private float _waitOnExitMinInterval = 0f;
        [SerializeField] private bool _isPvPMode = false;
        /// <summary>
        /// Each entry pairs an attack type (First) with the chance, 0 to 1, that the combo goes on
        /// to that step (Second). ComboAttackState walks the entries in order.
        /// </summary>
        [SerializeField] private PeldaTia.Framework.Data.Properties.AttackProperty[] _currentCombo = new PeldaTia.Framework.Data.Properties.AttackProperty[0];
        [SerializeField] private float _chanceAfterComboDodge = 0.5f;
        [SerializeField] float _chanceToDodge = 0.2f;
        [SerializeField] float _chanceToDodgeBack = 0.2f;
        [SerializeField] float _chanceToBlock = 0.2f;
        [SerializeField] private float _preperingAttackDelay = 1f;
        /// <summary>
        /// PvPAttackState reads this value to pick its counterattack chance.
        /// </summary>
        [SerializeField] private float _currentHealthNormalized = 1f;
        /// <summary>
        /// Compared with the nav path length to decide between steering along the path and turning
        /// straight at the target. Half of it sizes the move block.
        /// </summary>
        [SerializeField] private float _attackDist = 1.5f;

        public Transform[] Friandly { get => _friandly; set => _friandly = value; }
                
        public float WaitMaxInterval { get => _waitMaxInterval; set => _waitMaxInterval = value; }
        public float WaitMinInterval { get => _waitMinInterval; set => _waitMinInterval = value; }
        public PeldaTia.Framework.Data.Properties.AttackProperty[] CurrentCombo {
            get => _currentCombo;
            set
            {                
                _currentCombo = value;
            }
        }

        private BaseAttackState _currentState;
        /// <summary>
        /// The setter breaks the old state before starting the new one. Assigning the same instance
        /// does nothing. Assigning null breaks the current state and leaves Update with no state to
        /// run, though the PvP state still updates.
        /// </summary>
        public BaseAttackState CurrentState
        {
            get => _currentState;
            set
            {
                if (_currentState == value)
                    return;

                if (_currentState != null)
                    _currentState.Break();

                _currentState = value;

                if (_currentState != null)
                    _currentState.Start();
            }
        }
        /// <summary>
        /// Created in Start only in PvP mode. It runs beside CurrentState rather than replacing it.
        /// </summary>
        private BaseAttackState _pvpState;
        private PathFinderHelper _pathFinder;
        public PathFinderHelper PathFinder => _pathFinder;
        public bool IsPvPMode { get => _isPvPMode; set => _isPvPMode = value; }
        public float CurrentHealthNormalized
        {
            get => _currentHealthNormalized;
            set => _currentHealthNormalized = value;
        }
        public float AttackDist { get => _attackDist; set => _attackDist = value; }

        public float ChanceAfterComboDodge { get => _chanceAfterComboDodge; set => _chanceAfterComboDodge = value; }
        public float ChanceToDodge { get => _chanceToDodge; set => _chanceToDodge = value; }
        public float ChanceToDodgeBack { get => _chanceToDodgeBack; set => _chanceToDodgeBack = value; }
        public float ChanceToBlock { get => _chanceToBlock; set => _chanceToBlock = value; }
        /// <summary>
        /// Time.fixedTime before which CheckFriendly skips its scan, which limits the scan to once
        /// a second.
        /// </summary>
        private float _nextTimeToCheck = 0f;
        TPCMoveBlock _blockMoveForLookTarget;
        
        /// <summary>
        /// Holds 0 when the way is clear, otherwise +1 or -1 from the side a blocking friendly is
        /// on. ComboAttackState and PreperingAttackState leave while it is nonzero.
        /// </summary>
        private float _strafeDirForFriendly = 0;
        public float StrafeDirForFriendly { get => _strafeDirForFriendly; set => _strafeDirForFriendly = value; }
        public float PreperingAttackDelay { get => _preperingAttackDelay; set => _preperingAttackDelay = value; }
        public float WaitOnExitMaxInterval { get => _waitOnExitMaxInterval; set => _waitOnExitMaxInterval = value; }
        public float WaitOnExitMinInterval { get => _waitOnExitMinInterval; set => _waitOnExitMinInterval = value; }

        public override void Start(AIController aiController)
        {
            base.Start(aiController);
            _pathFinder = new PathFinderHelper(_aiController.transform);
            _pathFinder.GetNavMoveDirectionToPoint(Target.position);
            CurrentState = new WaitingAttackState(this);
            // The move block has a radius of half the attack distance; Break takes it off the list
            // again.
            if (_blockMoveForLookTarget == null && Target != null)
            {
                _blockMoveForLookTarget = new TPCMoveBlock(Target, _attackDist / 2, _aiController.Human);
                _aiController.Human.MoveBlockes.Add(_blockMoveForLookTarget);
            }
            _aiController.Human.OnAddActiveInteraction += OnAddInteraction;
            if (_isPvPMode)
                _pvpState = new PvPAttackState(this);
        }

        /// <summary>
        /// The PvP state updates even with no current state. The friendly check and turning run
        /// after the current state's Update.
        /// </summary>
        public override void Update(float deltaTime)
        {
            if (_pvpState != null)
                _pvpState.Update(deltaTime);
            if (_currentState == null)
                return;
            _currentState.Update(deltaTime);
            CheckFriendly();
            TurnToTarget();
        }
        /// <summary>
        /// A friendly is in the way when it is no farther from the target than this character and
        /// its direction to the target lies within 30 degrees of this character's. Example: self 5
        /// m from the target, friend 3 m away at a signed angle of 12 degrees gives +1. At 40
        /// degrees, or 6 m away, the friend is ignored. Only the first match counts.
        /// </summary>
        private void CheckFriendly()
        {
            if (_nextTimeToCheck > Time.fixedTime)
                return;
            _nextTimeToCheck = Time.fixedTime + 1f;
            _strafeDirForFriendly = 0;
            Vector3 targetVector = Target.position - AiController.transform.position;
            float targetDist = targetVector.magnitude;
            targetVector.Normalize();
            foreach(var i in Friandly)
            {
                if (i == AiController.transform)
                    continue;
                Vector3 friendTargetVector = Target.position - i.position;
                float friendlyTargetDist = friendTargetVector.magnitude;
                if (friendlyTargetDist > targetDist)
                    continue;
                friendTargetVector.Normalize();
                float angle = Vector3.SignedAngle(targetVector, friendTargetVector, Vector3.up);
                if (angle < 30 && angle > -30)
                {
                    _strafeDirForFriendly = angle > 0 ? 1 : -1;
                    break;
                }
            }
        }
        /// <summary>
        /// When the nav path is longer than AttackDist, the turn axis is the sideways part of the
        /// path direction in local space. Within range it is the target's local x offset, which is
        /// not normalized, so a target 0.5 m to the right gives 0.5.
        /// </summary>
        private void TurnToTarget()
        {
            if (_aiController.Human.Actions.Moving.Move == null)
                return;
            var moveDirrection = _pathFinder.GetNavMoveDirectionToPoint(Target.position);
            if (_pathFinder.DistByNav > AttackDist)
                _aiController.Human.Actions.Moving.Move.TurnAxis = _aiController.transform.InverseTransformVector(moveDirrection).x;
            else
                _aiController.Human.Actions.Moving.Move.TurnAxis = _aiController.transform.InverseTransformPoint(Target.position).x;
        }


        /// <summary>
        /// The current and PvP states are broken but their references are kept.
        /// </summary>
        public override void Break()
        {
            base.Break();
            if(_currentState != null)
                _currentState.Break();
            if (_pvpState != null)
                _pvpState.Break();
            _aiController.Human.OnAddActiveInteraction -= OnAddInteraction;
            _aiController.Human.MoveBlockes.Remove(_blockMoveForLookTarget);
            _blockMoveForLookTarget = null;
        }



        #region PvPAction
        public float LastDamageTime { get => _lastDamageTime; }
        public int DamagesComboCounter { get => _damagesComboCounter; }


        /// <summary>
        /// Seconds that link hits into one damage combo. ComboAttackState also uses it as the
        /// shared cooldown after any combo, and PvPAttackState as its window.
        /// </summary>
        public const float _intervalForCombo = 2;

        private float _lastDamageTime = 0;
        private int _damagesComboCounter = 0;

        /// <summary>
        /// Counts hits on this character that arrive within _intervalForCombo of the previous hit,
        /// otherwise restarts at 1. Example: hits at 10, 11 and 12.5 s give 1, 2, 3. From the
        /// second linked hit a back dodge may fire, at the third a one-attack combo starts if no AI
        /// holds the combo slot, and from the fourth a block may start. The checks run in that
        /// order, so a combo started in this call skips the block check.
        /// </summary>
        private void OnAddInteraction(DZInteractiveObject.Interaction intr)
        {
            if (!(intr is DZInteractiveObject.DamageInteraction damageInteraction))
                return;
            if (damageInteraction.SubmessiveObject != _aiController.Human)
                return;

            if (Time.time < _lastDamageTime + _intervalForCombo)
            {
                _damagesComboCounter++;
                if (_damagesComboCounter >= 2 && !(CurrentState is ComboAttackState) && _chanceToDodge > UnityEngine.Random.value)
                    _aiController.Human.Actions.Moving.Dodge?.OnDodge.Invoke(Vector3.back);
                if (_damagesComboCounter >= 3 && !(CurrentState is ComboAttackState) && !ComboAttackState.IsAnyoneAttacking)
                    CurrentState = new ComboAttackState(this, 1);
                if (_damagesComboCounter >= 4 && !(CurrentState is ComboAttackState) && _chanceToBlock > UnityEngine.Random.value)
                    _aiController.Human.Actions.Attacks.BlockStart?.StartAction();
            }
            else
                _damagesComboCounter = 1;

            _lastDamageTime = Time.time;
        }


        public enum AI_Actions
        {
            none,
            simpleAttack
        }
        public struct ActionChance
        {
            public AI_Actions Action;
            public float Chance;
            public ActionChance(AI_Actions action, float chance)
            {
                Action = action;
                Chance = chance;
            }
        }
        #endregion

        /// <summary>
        /// True when this character's forward and the target's forward are at least 165 degrees
        /// apart. Only facing is compared, not positions.
        /// </summary>
        public bool IsTargetLookToMe()
        {
            if (Vector3.Angle(_aiController.Human.ObjTransform.forward, Target.forward) < 165f)
                return false;
            return true;
        }
    }
}
