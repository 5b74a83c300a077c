/*
 * An attack action that runs a parameterless callback when started and ignores the parameter. Its
 * ActionType is always attack, while AttackType is fixed at construction, startBlock by default,
 * and tells which kind of attack, block or kick is meant.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class TPCActionAttack : TPCAbstractAction
    {
        public enum AttackTypes
        {
            startBlock, fastAttack, midleAttack, havyAttack, stopBlock,
            startPreperingHeavyAttack, stopPreperingHeavyAttack, kick, none
        }
        public delegate void OnStartDelegate();
        private OnStartDelegate _onStart;

        private AttackTypes _attackType;
        public AttackTypes AttackType { get { return _attackType; } }
        public TPCActionAttack(OnStartDelegate onStart, AttackTypes type = AttackTypes.startBlock)
        {
            _onStart = onStart;
            _actionType = TPCActionTypes.attack;
            _attackType = type;
        }
        protected override void StartActionProtected(object parameter = null)
        {
            _onStart();
        }
    }
}
