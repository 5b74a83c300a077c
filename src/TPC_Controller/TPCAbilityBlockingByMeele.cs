/*
 * Offers start-block and stop-block attack actions based on the interactions the character's
 * interactive object reports. Handlers track the held melee weapon with the highest block power
 * and the current block, attack and incoming-damage interactions. On each physics step the ability
 * clears blocking if an attack or damage is active. Otherwise it refreshes the actions, offering
 * stop while a block runs and start while a block weapon is held. BlockStart creates and starts a
 * BlockInteraction with the chosen weapon; BlockStop and Exit break it.
 */
namespace TPC_Controller
{
    public class TPCAbilityBlockingByMeele : TPCAbstractAbility {

        private TPCActionAttack _blockStartAction;
        private TPCActionAttack _blockStopAction;
        private DZInteractiveObject.MeleeWeapon _weaponForBlock;
        private DZInteractiveObject.BlockInteraction _currentBlockInteraction;
        private DZInteractiveObject.Interaction _currentDamageInteraction;
        private DZInteractiveObject.Interaction _currentAttackInteraction;

        /// <summary>
        /// The handlers are attached once here rather than in Start, so they keep tracking
        /// interactions while the ability is inactive.
        /// </summary>
        public TPCAbilityBlockingByMeele(DataTPC data) : base(data)
        {
            _tpcData.HumanInteractiveObject.OnAddActiveInteraction += OnAddInteraction;  
            _tpcData.HumanInteractiveObject.OnRemoveActiveInteraction += OnRemoveInteraction;
        }

         private void OnAddInteraction(DZInteractiveObject.Interaction intr)
         {
            if( intr is DZInteractiveObject.HoldInteraction)
            {
                // Any of the three hand taking types counts. Among held melee weapons only a
                // strictly greater MaxBlockPower replaces the current choice, so on a tie the
                // earlier weapon stays.
                if( (intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inBothHands 
                  ||(intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inRightHand 
                  ||(intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inLeftHand)
                {
                    if( intr.SubmessiveObject is DZInteractiveObject.MeleeWeapon)
                    {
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
             // Attack and attack-preparation interactions are recorded whoever performs them,
             // while damage is recorded only when it targets this character.
             if( intr is DZInteractiveObject.AttackInteraction || intr is DZInteractiveObject.AttackPreperingInteraction)
             {
                    _currentAttackInteraction = intr;
             }
            if( intr is DZInteractiveObject.DamageInteraction && intr.SubmessiveObject == _tpcData.HumanInteractiveObject)
                _currentDamageInteraction = intr;
         }

          /// <summary>
          /// Clears each tracked reference that matches the removed interaction. The block weapon
          /// is dropped only when that exact weapon is released, with no fallback to another weapon
          /// still held.
          /// </summary>
          private void OnRemoveInteraction(DZInteractiveObject.Interaction intr)
         {
            if( intr is DZInteractiveObject.HoldInteraction)
            {
                if( (intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inBothHands 
                  ||(intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inRightHand 
                  ||(intr as DZInteractiveObject.HoldInteraction).TakingType == DZInteractiveObject.TakingTypes.inLeftHand)
                {
                    if( _weaponForBlock == intr.SubmessiveObject)
                    {
                        _weaponForBlock = null;
                    }
                }
            }
             if( intr == _currentBlockInteraction)
             {
                    _currentBlockInteraction = null;
             }
             if( intr == _currentAttackInteraction)
             {
                    _currentAttackInteraction = null;
             }
            if( intr == _currentDamageInteraction)
            {
                _currentDamageInteraction = null;
            }
         }

        public override int Codition()
        {
            // Always 1, whatever the character state.
            return 1;
        }

        /// <summary>
        /// Resets the action, attack and damage fields, then replays the active interactions to
        /// rebuild state. The block interaction and block weapon keep their values.
        /// </summary>
        protected override void Start()
        {
            _blockStartAction = null;
            _blockStopAction = null;
            _currentDamageInteraction = null;
            _currentAttackInteraction = null;

            foreach (var interaction in _tpcData.HumanInteractiveObject.ActiveInteractions)
            {
                OnAddInteraction(interaction);
            }
        }

        protected override void Exit()
        {
            if( _currentBlockInteraction != null)
            {
                _currentBlockInteraction.Break();
            }
        }

        protected override void FixedUpdate(float deltaTime)
        {
            // An active attack or incoming damage suppresses blocking until the interaction is
            // removed.
            if( _currentDamageInteraction != null || _currentAttackInteraction != null )
            {
                ClearAll();
                return;
            }
            GenerateBlockAction();
        }

        /// <summary>
        /// Only the start action is withdrawn here. The stop action stays until a later
        /// GenerateBlockAction runs with no block interaction.
        /// </summary>
        private void ClearAll()
        {
            if (_blockStartAction != null)
            {
                RemoveTPCAction(_blockStartAction);
                _blockStartAction = null;
            }
            if( _currentBlockInteraction != null)
            {
                _currentBlockInteraction.Break();
            }
        }

        private void GenerateBlockAction()
        {
            // While a block runs, start is swapped for stop; with no block, stop is withdrawn.
            if( _currentBlockInteraction != null)
            {
                if (_blockStartAction != null)
                {
                    RemoveTPCAction(_blockStartAction);
                     _blockStartAction = null;
                }
                if (_blockStopAction == null)
                {
                    _blockStopAction = new TPCActionAttack(BlockStop, TPCActionAttack.AttackTypes.stopBlock);
                    AddTPCAction(_blockStopAction);
                }
            }
            else
            {
                if (_blockStopAction != null)
                {
                    RemoveTPCAction(_blockStopAction);
                     _blockStopAction = null;
                }
            }

            // This runs after the swap above, so while blocking with a weapon both start and stop
            // end up registered in the same step; BlockStart ignores the extra start.
            if( _weaponForBlock != null)
            {
                if(_blockStartAction == null)
                {
                    _blockStartAction = new TPCActionAttack(BlockStart, TPCActionAttack.AttackTypes.startBlock);
                    AddTPCAction(_blockStartAction);
                }
            }
        }

        private void BlockStart()
        {
            // Returns early while a block or attack runs, so repeated start input cannot stack a
            // second block.
            if( _currentBlockInteraction != null || _currentAttackInteraction != null)
            {
                return;
            }
            _currentBlockInteraction = new DZInteractiveObject.BlockInteraction(_tpcData.HumanInteractiveObject, _weaponForBlock, true);
            _currentBlockInteraction.Start();
        }

        private void BlockStop()
        {
            // Does nothing when no block is running.
            if( _currentBlockInteraction != null)
            {
                _currentBlockInteraction.Break();
            }
        }
    }
}
