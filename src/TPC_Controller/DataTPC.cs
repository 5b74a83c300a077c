/*
 * Holds the state of one third-person character together with the components it needs. The
 * constructor looks up the Animator on the given transform and adds a Rigidbody and a
 * CapsuleCollider to its GameObject. It also builds the MoveInterface and the Human interaction
 * object and hands that Human to the HitBox on the same object, so that object must already carry
 * an Animator and a HitBox. Several setters also write Animator parameters so the animator stays
 * in step with the stored state, while the other setters only store values.
 */
using UnityEngine;
using TPC_Controller.DZInteractiveObject;
using TPC_Animator;

namespace TPC_Controller
{
    public class DataTPC
    {
        public enum RagdollState
        {
            /// <summary>
            /// animated is an alias of standable, so the two share one value and compare equal.
            /// </summary>
            standable, grouped, dead, animated = standable
        }

        /// <summary>
        /// Parameter hashes shared by all instances and computed by the first constructor call; -1
        /// marks a hash not yet computed.
        /// </summary>
        static private int _hashAnimNum = -1;
        static private int _hashAnimExtNum = -1;
        /// <summary>
        ///  Main Data Section
        /// </summary>
        private Transform _transform;
        private Animator _animator;
        private Rigidbody _rigidbody;
        private MoveInterface _moveAxis;
        private CapsuleCollider _capsuleCollider;
        private Transform _rightHandItem;
        private Transform _connectedToOtherBody;

        /// <summary>
        ///  In this values we check main aspects of character
        /// </summary>
        private bool _footsOnGround = true;
        private AnimationType _currentAnimationType;
        private int _holdAnimationType;
        private RagdollState _currentRagdollState;

        private Vector3 _targetVelocity = Vector3.zero;

        private Vector3 _localConnectedPosition = Vector3.zero;
        private Vector3 _localConnectedForward = Vector3.forward;
        private Vector3 _localConnectedUp = Vector3.up;

        private Human _humanInteractiveObject = null;
        public AutoMoveTarget autoMoveTarget = null;

        private AbilitysActivatorsData _abilityActivData;

        private bool _walkingMorePriotyThenAttack = false;
        public DataTPC(Transform transform)
        {
            if (_hashAnimNum < 0)
                _hashAnimNum = Animator.StringToHash("AnimationNum");

            if (_hashAnimExtNum < 0)
                _hashAnimExtNum = Animator.StringToHash("AnimationNumStable");

            _abilityActivData = new AbilitysActivatorsData();
            _transform = transform;
            _animator = transform.GetComponent<Animator>();
            _moveAxis = new MoveInterface(_animator);

            // Gravity is off and every rotation axis is frozen, so the body does not fall by
            // itself and contacts cannot turn or tip it.
            _rigidbody = transform.gameObject.AddComponent<Rigidbody>();
            _rigidbody.useGravity = false;
            _rigidbody.mass = 70.0f;
            _rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

            _capsuleCollider = transform.gameObject.AddComponent<CapsuleCollider>();
            // With its center 1 unit up and a height of 1, the capsule spans from 0.5 to 1.5 units
            // above the pivot.
            _capsuleCollider.center = Vector3.up * 1.0f;
            _capsuleCollider.radius = 0.3f;
            _capsuleCollider.height = 1.0f;
            // A new zero-friction material, so the capsule slides along surfaces instead of
            // gripping them.
            _capsuleCollider.material = new PhysicMaterial();
            _capsuleCollider.material.dynamicFriction = 0.0f;
            _capsuleCollider.material.staticFriction = 0.0f;
            _humanInteractiveObject = new Human(this, _transform);
            _transform.GetComponent<HitBox>().SetInteractiveObject(_humanInteractiveObject);
            
            
            // Animator root motion is switched off here; the separate RootMotionMode flag starts
            // as true and is only stored.
            AnimatorTPC.applyRootMotion = false;
        }
        private bool rootMotionMode = true;

        #region /// Proeperties

        /// <summary>
        ///  Public data section
        /// </summary>
        public Transform TransformTPC { get { return _transform; } }
        public Rigidbody RigidbodyTPC { get { return _rigidbody; } }
        public Animator AnimatorTPC { get { return _animator; } }
        public MoveInterface MoveAxis { get { return _moveAxis; } }

        /// <summary>
        /// The animation changes only when the value really changes. Landing switches to
        /// landingIdleHard unless a climb is playing, and leaving the ground switches to falling
        /// unless a jump is playing.
        /// </summary>
        public bool isFootsOnGround
        {
            get
            {
                return _footsOnGround;
            }
            set
            {
                if (_footsOnGround != value)
                {
                    if (value == true)
                    {
                        if (CurrentAnimationType != AnimationType.climbingHumanUpFromStay && CurrentAnimationType != AnimationType.climbingHumanUp)
                            CurrentAnimationType = AnimationType.landingIdleHard;
                    }
                    else
                    {
                        if (CurrentAnimationType != AnimationType.jumpIdle && CurrentAnimationType != AnimationType.jumpRunLU &&
                            CurrentAnimationType != AnimationType.jumpRunRU)
                            CurrentAnimationType = AnimationType.falling;
                    }
                }
                _footsOnGround = value;
            }
        }
        public Vector3 TargetVelocity { get { return _targetVelocity; } set { _targetVelocity = value; } }


        public Transform RightHandItem { get { return _rightHandItem; } set { _rightHandItem = value; } }
        public Transform ConnectedToOtherBody { get { return _connectedToOtherBody; } set { _connectedToOtherBody = value; } }
        public Vector3 LocalConnectedPosition { get { return _localConnectedPosition; } set { _localConnectedPosition = value; } }
        public Vector3 LocalConnectedForward { get { return _localConnectedForward; } set { _localConnectedForward = value; } }
        public Vector3 LocalConnectedUp { get { return _localConnectedUp; } set { _localConnectedUp = value; } }

        /// <summary>
        /// Writes the same integer to both animator parameters, and with no Animator the value is
        /// not stored either. Because the field starts at the enum's default, setting that default
        /// first never reaches the animator.
        /// </summary>
        public AnimationType CurrentAnimationType
        {
            get { return _currentAnimationType; }
            set
            {
                if (_currentAnimationType != value)
                {
                    if (AnimatorTPC == null)
                        return;

                    _currentAnimationType = value;
                    AnimatorTPC.SetInteger(_hashAnimNum, (int)_currentAnimationType);
                    AnimatorTPC.SetInteger(_hashAnimExtNum, (int)_currentAnimationType);
                }
            }
        }
        /// <summary>
        /// Unlike CurrentAnimationType, this writes to the animator on every set, even when the
        /// value is unchanged.
        /// </summary>
        public int HoldAnimationType
        {
            get { return _holdAnimationType; }
            set
            {
                _holdAnimationType = value; AnimatorTPC.SetInteger("HoldAnimation", _holdAnimationType);
            }
        }
        public RagdollState CurrentRagdollState { get { return _currentRagdollState; } set { _currentRagdollState = value; } }
        public Human HumanInteractiveObject { get { return _humanInteractiveObject; } }
        public AbilitysActivatorsData AbilityActivData { get { return _abilityActivData; } }

        public bool WalkingMorePriotyThenAttack
        {
            get { return _walkingMorePriotyThenAttack; }
            set {
                _walkingMorePriotyThenAttack = value;
            }
        }
        /// <summary>
        /// True only when walking has priority and there is forward or strafe input; turn input
        /// alone does not count.
        /// </summary>
        public bool NeedDisableAttacksAndDamages
        {
            get
            {
                if (WalkingMorePriotyThenAttack)
                {
                    if (MoveAxis.ForwardAxis != 0.0f || MoveAxis.StrafeAxis != 0.0f)
                        return true;
                }
                return false;
            }
        }

        #endregion

        private bool shieldClothed;
        public bool ShieldClothed
        {
            get { return shieldClothed; }
            set { shieldClothed = value; _animator.SetBool("HasShield", shieldClothed); }
        }

        private bool spearMode;
        public bool SpearMode
        {
            get { return spearMode; }
            set
            {
                spearMode = value;
                // Mapped to the animator's WeaponType parameter: 1 with a spear, 0 otherwise.
                if (spearMode) _animator.SetInteger("WeaponType", 1);
                else _animator.SetInteger("WeaponType", 0);
            }
        }
        public bool RootMotionMode { get { return rootMotionMode; } set { rootMotionMode = value; } }



        private void InitAnimatorBehaviours()
        {
        }
    }
}
