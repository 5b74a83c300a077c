/*
 * Models a controllable character as an interactive object. It caches the objects it can see,
 * offers take interactions for them based on the pivots found under the character, and runs
 * per-frame bookkeeping for the full-body IK rig. Hold code in TakebleObject pushes hand effectors
 * onto the stop stack, and Update drains one effector per call, zeroing its weights before
 * stopping its interaction. Adding or removing an active interaction recomputes a target IK weight
 * that Update eases toward. The nested containers sort incoming controller actions into named
 * slots for attacks and movement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RootMotion.FinalIK;

namespace TPC_Controller.DZInteractiveObject
{
    public class Human : InteractiveObject
    {
        /// <summary>
        /// Taken from the character's own components in the constructor. Update dereferences it and
        /// _fbbk every frame, so both components must be on the character root.
        /// </summary>
        private InteractionSystem _interactionSystem;
        private FullBodyBipedIK _fbbk;
        /// <summary>
        /// LIFO queue of hand effectors whose interactions must be stopped. TakebleObject fills it
        /// when a new hold competes with an old one, and Update drains one entry per call.
        /// </summary>
        private Stack<FullBodyBipedEffector> _stopStack = new Stack<FullBodyBipedEffector>();
        /// <summary>
        /// Written only by Update: true when the last Update found the stack empty, false when it
        /// popped an entry.
        /// </summary>
        private bool _stopStackIsEmpty;
        private DataTPC _data;
        private ActionContainerCollection _actions;
        /// <summary>
        /// Maps each taking type to the transform of the pivot that declared it. Its keys decide
        /// which take interactions are offered besides the none type.
        /// </summary>
        private Dictionary<TakingTypes, Transform> _posiblesToTake = new Dictionary<TakingTypes, Transform>();
        /// <summary>
        /// Value that Update eases the IK position weight toward. It is only ever 0 or 1, as set by
        /// RecalcFBBKTargetWeight.
        /// </summary>
        private float _targetFBBKWeight = 1;
        public List<TPCMoveBlock> MoveBlockes = new List<TPCMoveBlock>();


        public Human(DataTPC data, Transform character) : base(character)
        {
            _actions = new ActionContainerCollection(ObjTransform);

            // Dictionary.Add throws on a repeated key, so each TakingTypes value may appear on at
            // most one TakingTypePivot under the character.
            foreach (TakingTypePivot takePivot in character.GetComponentsInChildren<TakingTypePivot>())
            {
                _posiblesToTake.Add(takePivot.TakeType, takePivot.transform);
            }
            _data = data;
            _interactionSystem = character.GetComponent<InteractionSystem>();
            _fbbk = character.GetComponent<FullBodyBipedIK>();
            // Keeps the visible cache free of destroyed objects; Destroy unsubscribes it again.
            OnInteractiveObjectDestroyed += OnIntrObjDestroy;
        }

        public InteractionSystem Interaction_System => _interactionSystem;
        public Stack<FullBodyBipedEffector> StopStack => _stopStack;
        /// <summary>
        /// Both checks are needed. An entry pushed after the last Update makes Count nonzero, and
        /// after the last pop the flag stays false until one more Update sees the empty stack. So
        /// this turns true one Update after the stack is drained.
        /// </summary>
        public bool StopStackIsEmpty => _stopStackIsEmpty && _stopStack.Count == 0;
        public Dictionary<TakingTypes, Transform> PosiblesToTake => _posiblesToTake;
        public DataTPC Data => _data;
        public ActionContainerCollection Actions => _actions;

        private InteractiveObject[] _visibleItems = new InteractiveObject[0];
        private float _nextTimeCheckVisible;

        public override void Destroy()
        {
            base.Destroy();
            OnInteractiveObjectDestroyed -= OnIntrObjDestroy;
        }

        public InteractiveObject[] GetVisible()
        {
            return _visibleItems;
        }

        /// <summary>
        /// Rebuilds the array without the destroyed object. List.Remove drops only the first match
        /// and changes nothing if the object is not cached.
        /// </summary>
        private void OnIntrObjDestroy(InteractiveObject intrObj)
        {
            List<InteractiveObject> i = new List<InteractiveObject>();
            i.AddRange(_visibleItems);
            i.Remove(intrObj);
            _visibleItems = i.ToArray();
        }

        /// <summary>
        /// Throttled by Time.time to one refresh per second, and GetVisible returns the same array
        /// between refreshes. The cache is whatever InteractiveObject.GetAll returns, with no
        /// distance or view test applied here.
        /// </summary>
        private void CheckVisible()
        {
            if (Time.time < _nextTimeCheckVisible)
            {
                return;
            }
            _nextTimeCheckVisible = Time.time + 1;

            _visibleItems = InteractiveObject.GetAll();

        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);
            // Only one effector is handled per call, so after pushing both hands it takes two
            // Updates to stop both.
            if (_stopStack.Count > 0)
            {
                // The weights are zeroed before stopping so the solver no longer pulls that limb
                // toward the old interaction target.
                Interaction_System.ik.solver.GetEffector(_stopStack.Peek()).positionWeight = 0;
                Interaction_System.ik.solver.GetEffector(_stopStack.Peek()).rotationWeight = 0;
                Interaction_System.StopInteraction(_stopStack.Pop());
                _stopStackIsEmpty = false;
            }
            else
            {
                _stopStackIsEmpty = true;
            }
            CheckVisible();
            // Moves at 2 units per second: going from 1 to 0 takes 0.5 seconds of deltaTime, for
            // example 30 frames at 1/60.
            _fbbk.solver.IKPositionWeight = Mathf.MoveTowards(_fbbk.solver.IKPositionWeight, _targetFBBKWeight, deltaTime*2);
        }

        public override Vector3 GetVisiblePos()
        {
            // Point one unit along the character's up axis from its root transform.
            return ObjTransform.position + ObjTransform.up;
        }

        public override float GetVisibleRadius()
        {
            return 0.7f;
        }

        /// <summary>
        /// Concatenates the take options for every cached object. Objects that are not
        /// TakebleObject contribute nothing.
        /// </summary>
        public Interaction[] GetPosibleInteractionsOnVisible()
        {
            List<Interaction> result = new List<Interaction>();
            foreach (var visIO in GetVisible())
            {
                result.AddRange(GetPosibleInteractions(visIO));
            }

            return result.ToArray();
        }

        /// <summary>
        /// For a takeable item, asks first about the none taking type and then about each type a
        /// pivot on this character provides. Each accepted type yields one TakeInteraction. Any
        /// other kind of object gets an empty list.
        /// </summary>
        public override List<Interaction> GetPosibleInteractions(InteractiveObject interactiveObject)
        {
            List<Interaction> result = new List<Interaction>();
            List<TakingTypes> checkedTypes = new List<TakingTypes>();
            if (interactiveObject is TakebleObject)
            {
                TakebleObject takebleObj = interactiveObject as TakebleObject;

                if (takebleObj.ChecPosibleToTake(this, TakingTypes.none))
                {
                   result.Add(new TakeInteraction(_data, TakingTypes.none, this, takebleObj));
                }
                foreach (TakingTypes type in PosiblesToTake.Keys)
                {
                    if (checkedTypes.Contains(type))
                        continue;
                    if (takebleObj.ChecPosibleToTake(this, type))
                    {
                        result.Add(new TakeInteraction(_data, type, this, takebleObj));
                    }
                }
            }
            return result;
        }

        public void SetHoldAnimation(HoldAnimationTypes holdAnimation)
        {
            // Stored as an int on the shared data object, so readers see the enum's numeric value.
            _data.HoldAnimationType = (int)holdAnimation;
        }

        public override void AddActiveInteraction(Interaction interaction)
        {
            base.AddActiveInteraction(interaction);
            RecalcFBBKTargetWeight();
        }
        public override void RemoveActiveInteraction(Interaction interaction)
        {
            base.RemoveActiveInteraction(interaction);
            RecalcFBBKTargetWeight();
        }

        /// <summary>
        /// Walks the active interactions in order and stops at the first one that calls for IK off:
        /// damage where this human is the receiving side, any dodge, or a kick attack. With none of
        /// those present, the target goes back to 1.
        /// </summary>
        private void RecalcFBBKTargetWeight()
        {
            foreach (var inter in ActiveInteractions)
            {
                if (inter is DamageInteraction && inter.SubmessiveObject == this)
                {
                    _targetFBBKWeight = 0;
                    return;
                }
                if (inter is DodgeInteraction)
                {
                    _targetFBBKWeight = 0;
                    return;
                }
                if (inter is AttackInteraction && (inter as AttackInteraction).AttackType == TPCActionAttack.AttackTypes.kick)
                {
                    _targetFBBKWeight = 0;
                    return;
                }
            }
            _targetFBBKWeight = 1;
        }


        /// <summary>
        /// Groups this character's action containers; all three are built from the same character
        /// transform.
        /// </summary>
        public class ActionContainerCollection
        {
            public ActionContainerCollection(Transform tpcTransform)
            {
                _attackActions = new MeeleAttackActionContainer(tpcTransform);
                _moving = new MoveActionContainer(tpcTransform);
                activeAbilitiesContainer = new ActiveAbilitiesContainer(tpcTransform);
            }
            MeeleAttackActionContainer _attackActions;
            MoveActionContainer _moving;
            ActiveAbilitiesContainer activeAbilitiesContainer;

            public MeeleAttackActionContainer Attacks => _attackActions;
            public MoveActionContainer Moving => _moving;
            public ActiveAbilitiesContainer ActiveAbilitiesContainer => activeAbilitiesContainer;
        }
    }
    /// <summary>
    /// Keeps the most recent attack action of each attack type in its own slot, so callers can
    /// fetch a strike by its role.
    /// </summary>
    public class MeeleAttackActionContainer : ActionContainer
    {
        public MeeleAttackActionContainer(Transform tpcController) : base(tpcController) { }
        TPCAbstractAction _anyAttack;
        TPCAbstractAction _simpleAttack;
        TPCAbstractAction _midleAttack;
        TPCAbstractAction _attackHavy;
        TPCAbstractAction _attackKick;
        TPCAbstractAction _block;
        TPCAbstractAction _blockStop;
        TPCAbstractAction _startPrepering;
        TPCAbstractAction _stopPrepering;

        public TPCAbstractAction AnyAttack => _anyAttack;
        public TPCAbstractAction SimpleAttack => _simpleAttack;
        public TPCAbstractAction MidleAttack => _midleAttack;
        public TPCAbstractAction AttackHavy => _attackHavy;
        public TPCAbstractAction AttackKick => _attackKick;
        public TPCAbstractAction BlockStart => _block;
        public TPCAbstractAction BlockStop => _blockStop;
        public TPCAbstractAction StartPrepering => _startPrepering;
        public TPCAbstractAction StopPrepering => _stopPrepering;

        public override void AddTPCAction(TPCAbstractAction action)
        {
            // Non-attack actions are ignored. Among attacks, a later action of the same type
            // replaces the earlier one in its slot, while AnyAttack only takes the first
            // qualifying one.
            if (action.ActionType == TPCActionTypes.attack)
            {
                // AnyAttack keeps the first real strike that was added. Blocks, heavy preparation,
                // kick and none are left out.
                if (_anyAttack == null && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.none && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.startBlock && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.stopBlock && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.startPreperingHeavyAttack && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.stopPreperingHeavyAttack && (action as TPCActionAttack).AttackType != TPCActionAttack.AttackTypes.kick)
                {
                    _anyAttack = action;
                }
                // Attack types without a case here, such as none, fill no slot.
                switch ((action as TPCActionAttack).AttackType)
                {
                    case TPCActionAttack.AttackTypes.startBlock:
                        _block = action;
                        break;
                    case TPCActionAttack.AttackTypes.stopBlock:
                        _blockStop = action;
                        break;
                    case TPCActionAttack.AttackTypes.havyAttack:
                        _attackHavy = action;
                        break;
                    case TPCActionAttack.AttackTypes.fastAttack:
                        _simpleAttack = action;
                        break;
                    case TPCActionAttack.AttackTypes.midleAttack:
                        _midleAttack = action;
                        break;
                    case TPCActionAttack.AttackTypes.kick:
                        _attackKick = action;
                        break;
                    case TPCActionAttack.AttackTypes.startPreperingHeavyAttack:
                        _startPrepering = action;
                        break;
                    case TPCActionAttack.AttackTypes.stopPreperingHeavyAttack:
                        _stopPrepering = action;
                        break;
                }
            }
        }

        /// <summary>
        /// Every slot is compared with the same reference, so an action held both as AnyAttack and
        /// as, say, SimpleAttack is cleared from both. AnyAttack is not refilled from the other
        /// slots; it stays empty until another qualifying attack is added.
        /// </summary>
        public override void RemoveTPCAction(TPCAbstractAction action)
        {
            if (_anyAttack == action)
            {
                _anyAttack = null;
            }
            if (_block == action)
            {
                _block = null;
            }
            if (_blockStop == action)
            {
                _blockStop = null;
            }
            if (_simpleAttack == action)
            {
                _simpleAttack = null;
            }
            if (_midleAttack == action)
            {
                _midleAttack = null;
            }
            if (_attackHavy == action)
            {
                _attackHavy = null;
            }
            if (_attackKick == action)
            {
                _attackKick = null;
            }
            if (_startPrepering == action)
            {
                _startPrepering = null;
            }
            if (_stopPrepering == action)
            {
                _stopPrepering = null;
            }
        }
    }
    /// <summary>
    /// Keeps one movement action per kind, chosen by ActionType. A later action of the same kind
    /// replaces the earlier one.
    /// </summary>
    public class MoveActionContainer : ActionContainer
    {
        public MoveActionContainer(Transform tpcController) : base(tpcController) { }
        TPCActionMoveInput _move;
        TPCActionDodgeInput _dodge;
        TPCActionOnStartUniversal _jump;
        TPCActionOnStartUniversal _ragdollToDead;
        TPCActionOnStartUniversal _ragdollToStand;


        public TPCActionMoveInput Move => _move;
        public TPCActionDodgeInput Dodge => _dodge;
        public TPCActionOnStartUniversal Jump => _jump;
        public TPCActionOnStartUniversal RagdollToDead => _ragdollToDead;
        public TPCActionOnStartUniversal RagdollToStand => _ragdollToStand;

        /// <summary>
        /// The casts use as, so an action whose class does not match its ActionType leaves that
        /// slot null.
        /// </summary>
        public override void AddTPCAction(TPCAbstractAction action)
        {
            if (action.ActionType == TPCActionTypes.move)
            {
                _move = action as TPCActionMoveInput;
            }
            if (action.ActionType == TPCActionTypes.inputJump)
            {
                _jump = action as TPCActionOnStartUniversal;
            }
            if (action.ActionType == TPCActionTypes.dodge)
            {
                _dodge = action as TPCActionDodgeInput;
            }
            if (action.ActionType == TPCActionTypes.ragdollToDead)
            {
                _ragdollToDead = action as TPCActionOnStartUniversal;
            }
            if (action.ActionType == TPCActionTypes.ragdollToStand)
            {
                _ragdollToStand = action as TPCActionOnStartUniversal;
            }
        }

        /// <summary>
        /// Clears every slot holding this exact reference; an action that is in no slot changes
        /// nothing.
        /// </summary>
        public override void RemoveTPCAction(TPCAbstractAction action)
        {
            if (action == _move)
            {
                _move = null;
            }
            if (action == _jump)
            {
                _jump = null;
            }
            if (action == _dodge)
            {
                _dodge = null;
            }
            if (action == _ragdollToDead)
            {
                _ragdollToDead = null;
            }
            if (action == _ragdollToStand)
            {
                _ragdollToStand = null;
            }
        }
    }
}
