/*
 * Turns stick input into movement and facing for the player's human, and lets the player dodge AI
 * attacks. Every Update reads forward and strafe from the stick, zeroing an axis when a solid wall
 * is within half a unit in that direction. Without a look target the character turns to line up
 * with the camera's view; with one it turns toward the target, and a full forward push kicks or
 * dodges forward. The constructor subscribes to static AI attack events, which Break removes. When
 * the locked-on attacker is about to strike, a sideways or backward tilt triggers a dodge rolled
 * against AvoidChance.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using TPC_Controller.DZInteractiveObject;
using System.Collections.Generic;
using UnityEngine.AI;
using System;
using TPC_Controller.UI;
using TPC_Controller.AI;

namespace TPC_Controller
{
    public class TPCActionHandlerMove : TPCActionUserHandlerAbstract
    {
        TPCActionMoveInput _actionMoveInput;

        const string _verticalInput = "Vertical";
        const string _inputHorizontal = "Horizontal";

        const float _prefDistForLookMode = 1.8f;
        const float _sicaityForLookMode = 4f;
        private float timeStampForClearLookTarget;

        float _timeToAutoTurn;

        Human _human;

        /// <summary>
        /// These are event names for SendAnalytic, each sent at most once.
        /// </summary>
        const string analyticMove = "Fight_Joystick_Move";
        const string analyticDobgeL = "Fight_Joystick_Dodge_L";
        const string analyticDobgeR = "Fight_Joystick_Dodge_R";
        const string analyticDobgeF = "Fight_Joystick_Dodge_F";
        const string analyticDobgeB = "Fight_Joystick_Dodge_B";

        /// <summary>
        /// Probability of a successful dodge, read from the RPG character's AvoidChance in the
        /// constructor.
        /// </summary>
        float dodgeChance = 1;
        public TPCActionHandlerMove(TPCAbstractAction action, UserControllerData data)
            : base(action, data)
        {
            // as yields null if the action is not a TPCActionMoveInput.
            _actionMoveInput = action as TPCActionMoveInput;
            _human = InteractiveObject.Get(Data.TPC_Transform) as Human;
            PreperingAttackState.OnStartPreperingAttack += OnStartPrepering;
            PreperingAttackState.OnStopPreperingAttack += OnStopPrepering;
            ComboAttackState.OnBeforeAIAttack += OnBeforeAIAttack;
            dodgeChance = (AdapterRPGtoTPC.RPGGOTransformsManager.GetRPGGO(data.TPC_Transform) as DZ_RPG_Engine.HumanCharacter).AvoidChance;
        }

        /// <summary>
        /// Holds the AI attack jobs currently preparing to hit this player, kept in step by the two
        /// handlers below.
        /// </summary>
        List<AttackAIv2Job> _attackPreperings = new List<AttackAIv2Job>();
        void OnStartPrepering(AttackAIv2Job attack)
        {
            if (attack.HumanTarget == _human)
            {
                _attackPreperings.Add(attack);
            }
        }

        void OnStopPrepering(AttackAIv2Job attack)
        {
            if (_attackPreperings.Contains(attack))
            {
                _attackPreperings.Remove(attack);
            }
        }

        void OnBeforeAIAttack(Transform attacker, ComboAttackState attacerState)
        {
            // Only the attacker the player is locked onto can be dodged.
            if (Data.LookTarget == null || Data.LookTarget != attacker)
            {
                return;
            }

            Vector2 inputDir = new Vector2(CrossPlatformInputManager.GetAxis(_inputHorizontal), CrossPlatformInputManager.GetAxis(_verticalInput));
            if (_human.Actions.Moving.Dodge == null)
            {
                return;
            }
            Vector3 dir = Vector3.back;

            // Each direction needs a tilt past 0.3 within 45° of its axis; e.g. stick (-0.5, -0.6)
            // is about 40° from down and gives a back dodge. A forward tilt or no tilt means no
            // dodge.
            if (inputDir.y < -0.3f && Vector2.Angle(inputDir, Vector2.down) <= 45)
            {
                dir = Vector3.back;
            }
            else if (inputDir.x < -0.3f && Vector2.Angle(inputDir, Vector2.left) <= 45)
            {
                dir = Vector3.left;
            }
            else if (inputDir.x > 0.3f && Vector2.Angle(inputDir, Vector2.right) <= 45)
            {
                dir = Vector3.right;
            }
            else
            {
                return;
            }

            _human.Actions.Moving.Dodge.OnDodge.Invoke(dir);
            // The first active DodgeInteraction with a non-negative ChanceToDodge goes to the
            // attacker together with the success roll.
            foreach (var intr in _human.ActiveInteractions)
            {
                var dodgeIntr = intr as DodgeInteraction;
                if (dodgeIntr != null && dodgeIntr.ChanceToDodge >= 0)
                {
                    attacerState.TargetDodge(Data.TPC_Transform, UnityEngine.Random.value < dodgeChance, dir, dodgeIntr);
                    break;
                }
            }
        }

        public override void Update(float deltaTime)
        {
            // Kick availability is cleared every frame.
            KickActivator.IsAvalible = false;
            ForvardInputHandler();
            if (Data.LookTarget == null)
            {
                if (_needInit)
                {
                    // Resetting the cached axes after look mode makes the next turn value differ
                    // from the stored one, so TurnInputHandler writes it.
                    InitAxis();
                }
                FreeMovingUpdate(deltaTime);
                if (timeStampForClearLookTarget > 0)
                {
                    timeStampForClearLookTarget = 0;
                }
            }
            else
            {
                _needInit = true;
                LookMoving(deltaTime);
            }
        }

        public override void Break()
        {
            KickActivator.IsAvalible = false;
            // The events are static, so without this the handler would stay subscribed.
            PreperingAttackState.OnStartPreperingAttack -= OnStartPrepering;
            PreperingAttackState.OnStopPreperingAttack -= OnStopPrepering;
            ComboAttackState.OnBeforeAIAttack -= OnBeforeAIAttack;
        }

        bool _needInit = true;

        /// <summary>
        /// NegativeInfinity marks an axis as unset, so the first real value always counts as a
        /// change.
        /// </summary>
        float _verticalValue = float.NegativeInfinity;
        float _valueTurn = float.NegativeInfinity;
        float _valueStrafe = float.NegativeInfinity;

        void InitAxis()
        {
            _verticalValue = float.NegativeInfinity;
            _valueStrafe = float.NegativeInfinity;
            _valueTurn = float.NegativeInfinity;
        }

        void FreeMovingUpdate(float deltaTime)
        {
            TurnInputHandler(deltaTime);
        }

        bool CanDodge()
        {
            if (_attackPreperings.Count > 0)
            {
                return true;
            }
            return false;
        }

        void DodgeHandler()
        {
            if (!CanDodge())
            {
                return;
            }
            Vector2 inputDir = new Vector2(CrossPlatformInputManager.GetAxis(_inputHorizontal), CrossPlatformInputManager.GetAxis(_verticalInput));

            if (Data.LookTarget == null)
            {
                return;
            }
            Vector3 localTarget = Data.TPC_Transform.InverseTransformPoint(Data.LookTarget.position);

            if (inputDir.y > 0.3f && Vector2.Angle(inputDir, Vector2.up) <= 45 && localTarget.magnitude > 1.5f)
            {
                if (_human.Actions.Moving.Dodge != null)
                {
                    _human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.forward);
                    SendAnalytic(analyticDobgeF);
                }
            }

            if (inputDir.y < -0.3f && Vector2.Angle(inputDir, Vector2.down) <= 45)
            {
                if (_human.Actions.Moving.Dodge != null)
                {
                    _human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.back);
                    SendAnalytic(analyticDobgeB);
                }
            }

            if (inputDir.x < -0.3f && Vector2.Angle(inputDir, Vector2.left) <= 45)
            {
                if (_human.Actions.Moving.Dodge != null)
                {
                    _human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.left);
                    SendAnalytic(analyticDobgeL);
                }
            }

            if (inputDir.x > 0.3f && Vector2.Angle(inputDir, Vector2.right) <= 45)
            {
                if (_human.Actions.Moving.Dodge != null)
                {
                    _human.Actions.Moving.Dodge.OnDodge.Invoke(Vector3.right);
                    SendAnalytic(analyticDobgeR);
                }
            }


        }

        void LookMoving(float deltaTime)
        {
            Vector2 inputDir = new Vector2(CrossPlatformInputManager.GetAxis(_inputHorizontal), CrossPlatformInputManager.GetAxis(_verticalInput));
            Vector3 localTarget = Data.TPC_Transform.InverseTransformPoint(Data.LookTarget.position);
            // A near-full forward push kicks when the target is within 2 units and dodges forward
            // otherwise; both happen only when a kick action exists.
            if (inputDir.y >= 0.9f)
            {
                if (_human.Actions.Attacks.AttackKick != null)
                {
                    if (localTarget.magnitude <= 2)
                    {
                        _human.Actions.Attacks.AttackKick.StartAction();
                    }
                    else
                    {
                        _human.Actions.Moving.Dodge?.OnDodge.Invoke(Vector3.forward);
                    }
                }
            }
            // Target ahead: turn by its sideways share; target behind: full turn toward its side.
            if (localTarget.z > 0)
            {
                _valueTurn = localTarget.normalized.x;
            }
            else if (localTarget.x > 0)
            {
                _valueTurn = 1;
            }
            else
            {
                _valueTurn = -1;
            }
            _actionMoveInput.TurnAxis = _valueTurn;
        }

        void ForvardInputHandler()
        {
            // This local shadows the field of the same name, and the field is assigned from it at
            // the end.
            float _verticalValue = CrossPlatformInputManager.GetAxis(_verticalInput);
            float strafe = CrossPlatformInputManager.GetAxis(_inputHorizontal);
            // Dead zone: tilts under 0.2 count as zero.
            if (Mathf.Abs(_verticalValue) < 0.2f)
            {
                _verticalValue = 0;
            }
            if (Mathf.Abs(strafe) < 0.2f)
            {
                strafe = 0;
            }
            if (_verticalValue != 0)
            {
                Vector3 dir = Data.TPC_Transform.forward;
                if (_verticalValue < 0)
                {
                    dir *= -1;
                }
                RaycastHit hit;
                // Ray of length 1 from one unit up along the move direction on layer mask 1; a
                // non-trigger hit closer than 0.5 cancels that axis.
                if (Physics.Raycast(Data.TPC_Transform.position + Data.TPC_Transform.up, dir, out hit, 1, 1))
                {
                    if (!hit.collider.isTrigger && hit.distance < 0.5f)
                    {
                        _verticalValue = 0;
                    }
                }
            }
            if (strafe != 0)
            {
                Vector3 dir = Data.TPC_Transform.right;
                if (strafe < 0)
                {
                    dir *= -1;
                }
                RaycastHit hit;
                if (Physics.Raycast(Data.TPC_Transform.position + Data.TPC_Transform.up, dir, out hit, 1, 1))
                {
                    if (!hit.collider.isTrigger && hit.distance < 0.5f)
                    {
                        strafe = 0;
                    }
                }
            }
            this._verticalValue = _verticalValue;
            _valueStrafe = strafe;
            if (_valueStrafe != 0 || _verticalValue != 0)
            {
                // Any movement input sets _timeToAutoTurn to 1; TurnInputHandler counts it down.
                _timeToAutoTurn = 1;
            }
            _actionMoveInput.StrafeAxis = strafe;
            _actionMoveInput.ForwardAxis = _verticalValue;

            // Movement is reported only for nonzero forward input.
            if (_actionMoveInput.ForwardAxis != 0)
            {
                SendAnalytic(analyticMove);
            }
        }

        void TurnInputHandler(float deltaTime)
        {
            float turnAxis = 0;
            _timeToAutoTurn -= deltaTime;

            // The character's forward in camera space has z > 0 when facing away from the camera.
            Vector3 localForward = Camera.main.transform.InverseTransformDirection(Data.TPC_Transform.forward);
            if (localForward.z > 0)
            {
                // The turn opposes the sideways offset, doubled and not clamped; e.g. x = 0.3
                // gives -0.6, and x = 0.7 gives -1.4.
                turnAxis = -localForward.x * 2;
            }
            else if (localForward.x > 0)
            {
                // When facing toward the camera, the character turns at full rate, and the sign
                // picks the side.
                turnAxis = -1;
            }
            else
            {
                turnAxis = 1;
            }
            // The action is written only when the value changed.
            if (_valueTurn != turnAxis)
            {
                _valueTurn = turnAxis;
                _actionMoveInput.TurnAxis = _valueTurn;
            }
        }

        private void SendAnalytic(string name)
        {
            // A PlayerPrefs flag keyed "Saved" plus the name means each event is sent only once
            // until the prefs are cleared.
            if (PlayerPrefs.GetInt("Saved" + name, 0) == 0)
            {
                PlayerPrefs.SetInt("Saved" + name, 1);

                MediatorUnityAnalytics.SendEvent(name, new Dictionary<string, object>());
            }
        }


    }
}
