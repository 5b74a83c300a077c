/*
 * Watches the player's Human for attacks and, 0.1 s or more into each one, asks the attack once
 * for its predicted damage. If that damage would take a living target's health to zero or below,
 * it tells CameraShowingInterestingEvents a kill is coming.
 */
using UnityEngine;
using AdapterRPGtoTPC;
using TPC_Controller.DZInteractiveObject;
using DZ_RPG_Engine;


namespace TPC_Controller
{
    public class PredictorHumanKillingByPlayer : MonoBehaviour
    {
        Human _player;
        private AttackInteraction _attackIntr;

        private float _timeFromBeginAttack;
        private bool _predicationCompleted;

        void Start()
        {
            
        }

        void OnDestroy()
        {
            if (_player == null)
                return;
            _player.OnAddActiveInteraction -= OnAddInteraction;
            _player.OnRemoveActiveInteraction -= OnRemoveInteraction;
        }

        void FixedUpdate()
        {
            // Work runs before InitPlayer, so the tick that first finds the player does no
            // prediction work.
            Work(Time.fixedDeltaTime);
            InitPlayer();
        }

        /// <summary>
        /// The player Human is taken from TPCStaticActionListner once it becomes available and is
        /// subscribed only once; OnDestroy unsubscribes it.
        /// </summary>
        void InitPlayer()
        {
            if (_player != null)
                return;

            _player = TPCStaticActionListner.TPCHuman;
            if (_player == null)
                return;

            _player.OnAddActiveInteraction += OnAddInteraction;
            _player.OnRemoveActiveInteraction += OnRemoveInteraction;
        }
        
        /// <summary>
        /// A new attack replaces the tracked one and resets the timer, so each attack gets its own
        /// single prediction.
        /// </summary>
        void OnAddInteraction(Interaction intr)
        {
            AttackInteraction attack = intr as AttackInteraction;
            if (attack == null)
                return;

            _attackIntr = attack;

            _timeFromBeginAttack = 0.0f;
            _predicationCompleted = false;
        }

        void OnRemoveInteraction(Interaction intr)
        {
            if (_attackIntr == intr)
                _attackIntr = null;
        }

        void Work(float deltaTime)
        {
            if (_attackIntr == null)
            {
                _timeFromBeginAttack = 0.0f;
                _predicationCompleted = false;

                return;
            }

            _timeFromBeginAttack += deltaTime;

            // With a fixedDeltaTime of 0.02 the prediction runs around the fifth tick of an
            // attack, and _predicationCompleted limits it to one run.
            if (_timeFromBeginAttack < 0.1f)
                return;

            if (_predicationCompleted)
                return;

            CalcChanse();
        }

        float CalcChanse()
        {
            _predicationCompleted = true;

            Human target;
            // A null result means no damage was predicted; the flag is already set, so the attack
            // is not checked again.
            DamageParameters damag = _attackIntr.PredictDamageParams(out target);

            if (damag == null)
                return 0.0f;
            
            HumanCharacter targetRPGGO = RPGGOTransformsManager.GetRPGGO(target.ObjTransform) as HumanCharacter;

            if (targetRPGGO.CurrentHealth > 0.0f && (targetRPGGO.CurrentHealth - damag.ValueDamag) <= 0.0f)
            {
                CameraShowingInterestingEvents.OnPredictHumanKilling(target.ObjTransform, 0.03f);
                return 1.0f;
            }

            return 0.0f;
        }
    }
}
