/*
 * Offers a kick attack action while the character may melee attack. Start subscribes to
 * interaction events and replays the active interactions; Exit unsubscribes and drops the kick
 * action and tracked references. A tracked attack, attack-preparation or falling-damage
 * interaction withholds the kick. Each physics step removes the kick action while any of these is
 * set, and otherwise adds it back once the cooldown has passed. Using the kick starts an
 * AttackInteraction with a fixed-stat weapon and sets a 3-second cooldown.
 */
namespace TPC_Controller
{
    public class TPCAbilityFightingByHands : TPCAbstractAbility 
    {
        private TPCActionAttack _attackByKickAction;
        private DZInteractiveObject.AttackInteraction _currentAttackInteraction;
        private DZInteractiveObject.AttackPreperingInteraction _currentPreperingAttackInter;
        private DZInteractiveObject.DamageInteraction _currentDamageInteraction;

        /// <summary>
        /// Time.time after which the kick may be offered again. It starts at 0, so the first check
        /// passes as soon as game time is above 0.
        /// </summary>
        private float _nextTimeActivate;

        public TPCAbilityFightingByHands(DataTPC data) : base(data) {}

        public override int Codition()
        {
            if( _tpcData.AbilityActivData.CanMeleeAttack)
                return (int)TPCCondition.AbilitieFight;
            else return 0;
        }

        protected override void Start() 
        { 
            // Subscription here is tied to Start and Exit, so events that happen while the ability
            // is inactive are missed; the replay below picks up interactions that began earlier.
            _tpcData.HumanInteractiveObject.OnAddActiveInteraction += OnAddActiveInteraction;
            _tpcData.HumanInteractiveObject.OnRemoveActiveInteraction += OnRemoveActiveInteraction;

            foreach (var interaction in _tpcData.HumanInteractiveObject.ActiveInteractions)
            {
                OnAddActiveInteraction(interaction);
            }
        }

        protected override void Exit() 
        { 
            _tpcData.HumanInteractiveObject.OnAddActiveInteraction -= OnAddActiveInteraction;
            _tpcData.HumanInteractiveObject.OnRemoveActiveInteraction -= OnRemoveActiveInteraction;
            if( _attackByKickAction != null)
            {
                RemoveTPCAction(_attackByKickAction);
            }
            _attackByKickAction = null;
            _currentAttackInteraction = null;
            _currentPreperingAttackInter = null;
            _currentDamageInteraction = null;
        }

        private void OnAddActiveInteraction(DZInteractiveObject.Interaction intr)
        {
            // Attack and preparation interactions count whoever performs them; damage counts only
            // when it targets this character and InFalling is set.
            if( intr is DZInteractiveObject.AttackInteraction)
            {
                _currentAttackInteraction = intr as DZInteractiveObject.AttackInteraction;
            }
            if( intr is DZInteractiveObject.AttackPreperingInteraction)
            {
                _currentPreperingAttackInter = intr as DZInteractiveObject.AttackPreperingInteraction;
            }
            if( intr is DZInteractiveObject.DamageInteraction && (intr as DZInteractiveObject.DamageInteraction).SubmessiveObject as DZInteractiveObject.Human == _tpcData.HumanInteractiveObject 
                                                              && (intr as DZInteractiveObject.DamageInteraction).InFalling)
            {
                _currentDamageInteraction = intr as DZInteractiveObject.DamageInteraction;
            }
        }

        private void OnRemoveActiveInteraction(DZInteractiveObject.Interaction intr)
        {
            // Only exact matches are cleared, so removing an unrelated interaction leaves the
            // tracked ones in place.
            if( intr == _currentAttackInteraction)
            {
                _currentAttackInteraction = null;
            }
            if( intr == _currentPreperingAttackInter)
            {
                _currentPreperingAttackInter = null;
            }
            if( intr == _currentDamageInteraction)
            {
                _currentDamageInteraction = null;
            }
        }

        protected override void FixedUpdate(float deltaTime) 
        { 
            // While any tracked interaction exists, the kick action is withdrawn so kick input has
            // no effect.
            if (_currentAttackInteraction != null || _currentPreperingAttackInter != null || _currentDamageInteraction != null )
            {
                if (_attackByKickAction != null)
                {
                    RemoveTPCAction(_attackByKickAction);
                    _attackByKickAction = null;
                }
                return;
            }
            // Example: a kick at time 10 sets the cooldown to 13, so the action returns on the
            // first step after 13.
            if( _attackByKickAction == null && _nextTimeActivate < UnityEngine.Time.time)
            {
                _attackByKickAction = new TPCActionAttack(OnAttackKickInput, TPCActionAttack.AttackTypes.kick);
                AddTPCAction(_attackByKickAction);
            }
        }

        void OnAttackKickInput()
        {
            // The action is withdrawn at once instead of waiting for the next physics step.
            if( _attackByKickAction != null)
            {
                RemoveTPCAction(_attackByKickAction);
                _attackByKickAction = null;
            }
            _nextTimeActivate = UnityEngine.Time.time + 3;
            // Each kick builds a new MeleeWeapon from constant arguments and starts it with the
            // kick attack type.
            new DZInteractiveObject.AttackInteraction(_tpcData.HumanInteractiveObject, new DZInteractiveObject.MeleeWeapon(1.5f, 0, 1, 0.5f,0 ,0, null, 1), TPCActionAttack.AttackTypes.kick).Start();
        }
    }
}
