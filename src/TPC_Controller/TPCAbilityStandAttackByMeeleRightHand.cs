/*
 * Offers light, middle and heavy attack actions, plus start and stop actions for preparing a heavy
 * attack, for a held melee weapon. Handlers attached in the constructor track an attack weapon, a
 * block weapon, and the current attack, block, preparation and falling-damage interactions. As
 * soon as an attack or a preparation begins, the handlers remove the attack actions. On each
 * physics step the ability clears everything during falling damage and otherwise regenerates the
 * actions that fit the current state. The attack callbacks break any block or preparation, then
 * start an AttackInteraction with the attack weapon.
 */
using Interaction = TPC_Controller.DZInteractiveObject.Interaction;
namespace TPC_Controller
{
    public class TPCAbilityStandAttackByMeeleRightHand : TPCAbstractAbility 
    {

        /// <summary>
        /// Either null or all three attack actions; they are always added and removed together.
        /// </summary>
        private TPCActionAttack[] _attackActions;
        private TPCActionAttack _startPreperingAction;
        private TPCActionAttack _stopPreperingAction;
        private DZInteractiveObject.MeleeWeapon _weaponForAttack;
        private DZInteractiveObject.MeleeWeapon _weaponForBlock;
        private DZInteractiveObject.AttackInteraction _currentAttackInteraction;
        private DZInteractiveObject.BlockInteraction _currentBlockInteraction;
        private DZInteractiveObject.AttackPreperingInteraction _currentPreperingAttackInter;
        private DZInteractiveObject.DamageInteraction _currentDamageInteraction;

        /// <summary>
        /// The handlers are attached once here rather than in Start, so they keep tracking
        /// interactions while the ability is inactive.
        /// </summary>
        public TPCAbilityStandAttackByMeeleRightHand(DataTPC data) : base(data)
        {
            _tpcData.HumanInteractiveObject.OnAddActiveInteraction += OnAddInteraction;  
            _tpcData.HumanInteractiveObject.OnRemoveActiveInteraction += OnRemoveInteraction;
        }

        private void OnAddInteraction(Interaction intr)
         {
            if( intr is DZInteractiveObject.HoldInteraction)
            {
                if( (intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inBothHands 
                  ||(intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inRightHand 
                  ||(intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inLeftHand)
                {
                    if( intr.SubmessiveObject is DZInteractiveObject.MeleeWeapon)
                    {
                        // Only a weapon with positive attack power outside the left hand can attack.
                        // A later such weapon replaces the earlier one, while block choice prefers
                        // the highest block power.
                        if( (intr.SubmessiveObject as DZInteractiveObject.MeleeWeapon).AttackPower > 0 && (intr as DZInteractiveObject.HoldInteraction).TakingType != DZInteractiveObject.TakingTypes.inLeftHand)
                        {
                            _weaponForAttack = intr.SubmessiveObject as DZInteractiveObject.MeleeWeapon;
                        }
                        if (_weaponForBlock == null)
                        {
                            _weaponForBlock = intr.SubmessiveObject as DZInteractiveObject.MeleeWeapon;
                        }
                        else if((intr.SubmessiveObject as DZInteractiveObject.MeleeWeapon).MaxBlockPower > _weaponForBlock.MaxBlockPower)
                        {
                            _weaponForBlock = intr.SubmessiveObject as DZInteractiveObject.MeleeWeapon;
                        }
                    }
                }
            }
             // A block is tracked only when it uses the chosen block weapon, and an attack only
             // when it uses the chosen attack weapon, so interactions with other weapons are
             // ignored.
             if( _weaponForBlock != null && intr is DZInteractiveObject.BlockInteraction && (intr as DZInteractiveObject.BlockInteraction).MeleeWeapon ==  _weaponForBlock)
             {
                    _currentBlockInteraction = intr as DZInteractiveObject.BlockInteraction;
             }
            if( _weaponForAttack != null && intr is DZInteractiveObject.AttackInteraction && (intr as DZInteractiveObject.AttackInteraction).MeleeWeapon ==  _weaponForAttack)
            {
                _currentAttackInteraction = intr as DZInteractiveObject.AttackInteraction;
                RemoveAttackActions();
             }
            // Any preparation interaction counts, whatever its weapon or performer.
            if( intr is DZInteractiveObject.AttackPreperingInteraction)
            {
                _currentPreperingAttackInter = intr as DZInteractiveObject.AttackPreperingInteraction;
                RemoveAttackActions();
            }
            if( intr is DZInteractiveObject.DamageInteraction && (intr as DZInteractiveObject.DamageInteraction).SubmessiveObject as DZInteractiveObject.Human == _tpcData.HumanInteractiveObject 
                                                              && (intr as DZInteractiveObject.DamageInteraction).InFalling)
            {
                _currentDamageInteraction = intr as DZInteractiveObject.DamageInteraction;
            }
         }

          /// <summary>
          /// Releasing a weapon clears whichever role it filled. Ending the preparation also
          /// withdraws the stop action, which lets GenerateAttackAction offer start again on the
          /// next step.
          /// </summary>
          private void OnRemoveInteraction(Interaction intr)
         {
            if( intr is DZInteractiveObject.HoldInteraction)
            {
                if( (intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inBothHands 
                  ||(intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inRightHand 
                  ||(intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inLeftHand)
                {
                    if( _weaponForAttack == intr.SubmessiveObject)
                    {
                        _weaponForAttack = null;
                    }
                    if( _weaponForBlock == intr.SubmessiveObject)
                    {
                        _weaponForBlock = null;
                    }
                }
            }
             if( intr == _currentAttackInteraction)
             {
                    _currentAttackInteraction = null;
             }
             if( intr == _currentBlockInteraction)
             {
                    _currentBlockInteraction = null;
             }
            if( intr == _currentPreperingAttackInter)
            {
                 _currentPreperingAttackInter = null;
                if (_stopPreperingAction != null)
                {
                    RemoveTPCAction(_stopPreperingAction);
                    _stopPreperingAction = null;
                }
            }
            if( intr == _currentDamageInteraction)
            {
                _currentDamageInteraction = null;
            }
         }

       public override int Codition()
       {
           // Nonzero only while the character may melee attack.
           if (_tpcData.AbilityActivData.CanMeleeAttack)
               return (int) TPCCondition.AbilitieFight;
           else return 0;

       }

      /// <summary>
      /// Resets the action references without removing them, then replays the active interactions.
      /// The tracked weapons and interactions keep whatever the constructor-attached handlers
      /// recorded.
      /// </summary>
      protected override void Start()
        {
            _attackActions = null;
            _startPreperingAction = null;
            _stopPreperingAction = null;

            foreach (var interaction in _tpcData.HumanInteractiveObject.ActiveInteractions)
            {
                OnAddInteraction(interaction);
            }
        }

        protected override void Exit()
        {
            // Shares ClearAll with the falling-damage path, so leaving the ability also breaks any
            // running preparation or attack.
            ClearAll();
        }

        protected override void FixedUpdate(float deltaTime)
        {
            // InFalling is read again each step, so a damage interaction that stops falling no
            // longer blocks attacks, even before it is removed.
            if( _currentDamageInteraction != null && _currentDamageInteraction.InFalling)
            {
                ClearAll();
                return;
            }
            GenerateAttackAction();
        }


        /// <summary>
        /// Withdraws every offered action and breaks any running preparation and attack; a running
        /// block is left alone.
        /// </summary>
        private void ClearAll()
        {
            RemoveAttackActions();
            if (_startPreperingAction != null)
            {
                RemoveTPCAction(_startPreperingAction);
                _startPreperingAction = null;
            }
            if (_stopPreperingAction != null)
            {
                RemoveTPCAction(_stopPreperingAction);
                _stopPreperingAction = null;
            }
            if (_currentPreperingAttackInter != null)
            {
                _currentPreperingAttackInter.Break();
            }
            if (_currentAttackInteraction != null)
            {
                _currentAttackInteraction.Break();
            }
        }

        /// <summary>
        /// Always returns false. While an attack runs no actions are created, and the attack is
        /// also broken when NeedDisableAttacksAndDamages is set.
        /// </summary>
        private bool GenerateAttackAction()
        {
            if (_currentAttackInteraction != null)
            {
                if (_tpcData.NeedDisableAttacksAndDamages)
                {
                    _currentAttackInteraction.Break();
                    return false;
                }
                else
                   return false;
            }
            if( _currentPreperingAttackInter == null && _startPreperingAction == null)
            {
                _startPreperingAction = new TPCActionAttack(StartPreperingAttack, TPCActionAttack.AttackTypes.startPreperingHeavyAttack);
                AddTPCAction(_startPreperingAction);
            }
            if (_currentPreperingAttackInter != null && _stopPreperingAction == null)
            {
                _stopPreperingAction = new TPCActionAttack(StopPreperingAttack, TPCActionAttack.AttackTypes.stopPreperingHeavyAttack);
                AddTPCAction(_stopPreperingAction);
            }
            // This runs even during a preparation, so attack actions removed when the preparation
            // began are added back on the next step; the player can attack out of a preparation.
            CreateAttackActions();
            return false;
        }

        private void CreateAttackActions()
        {
            if (_attackActions == null)
            {
                // While disabling is requested, no attack actions are offered. The null check
                // above keeps the three actions from being registered twice.
                if (_tpcData.NeedDisableAttacksAndDamages)
                    return;

                _attackActions = new[]{ new TPCActionAttack(OnAttackLight, TPCActionAttack.AttackTypes.fastAttack),    new TPCActionAttack(OnAttackBase, TPCActionAttack.AttackTypes.midleAttack),    new TPCActionAttack(OnAttackHavy, TPCActionAttack.AttackTypes.havyAttack)};
                foreach (var action in _attackActions)
                {
                    AddTPCAction(action);        
                }
            }
        }

        private void RemoveAttackActions()
        {
            if (_attackActions != null)
            {
                foreach (var action in _attackActions)
                {
                    RemoveTPCAction(action);
                }
                _attackActions = null;
            }
        }

        private void OnAttackLight()
        {
            StartAttack(TPCActionAttack.AttackTypes.fastAttack);
        }

        private void OnAttackBase()
        {
            StartAttack(TPCActionAttack.AttackTypes.midleAttack);
        }

        private void OnAttackHavy()
        {
            StartAttack(TPCActionAttack.AttackTypes.havyAttack);
        }

        /// <summary>
        /// Ends any block and preparation and withdraws both preparation actions before attacking.
        /// Without an attack weapon nothing starts, but the block and preparation are still broken.
        /// </summary>
        private void StartAttack(TPCActionAttack.AttackTypes attackType)
        {
            if (_currentBlockInteraction != null)
                _currentBlockInteraction.Break();
            if (_currentPreperingAttackInter != null)
                _currentPreperingAttackInter.Break();
            if (_startPreperingAction != null)
            {
                RemoveTPCAction(_startPreperingAction);
                _startPreperingAction = null;
            }
            if (_stopPreperingAction != null)
            {
                RemoveTPCAction(_stopPreperingAction);
                _stopPreperingAction = null;
            }
            if (_weaponForAttack != null)
            {
                new DZInteractiveObject.AttackInteraction(_tpcData.HumanInteractiveObject, _weaponForAttack, attackType).Start();
            }
            
        }


        private void StartPreperingAttack()
        {                    
           // If a preparation is already running, this input breaks it instead of starting a
           // second one.
           if( _currentPreperingAttackInter != null)
           {
               _currentPreperingAttackInter.Break();
               return;
           }
            // _weaponForAttack is null here when no weapon with positive attack power is held
            // outside the left hand.
            _currentPreperingAttackInter = new DZInteractiveObject.AttackPreperingInteraction(_tpcData.HumanInteractiveObject, _weaponForAttack);
            _currentPreperingAttackInter.Start();
            RemoveTPCAction(_startPreperingAction);
            _startPreperingAction = null;
        }

        private void StopPreperingAttack()
        {            
            // Does nothing when no preparation is running.
            if (_currentPreperingAttackInter == null)
            {
                return;
            }
            _currentPreperingAttackInter.Break();
            RemoveTPCAction(_stopPreperingAction);
            _stopPreperingAction = null;            
        }
    }
}
