/*
 * A move action whose three axis properties read and write straight through to the character's
 * MoveInterface, so input written here is what DataTPC sees, for example in
 * NeedDisableAttacksAndDamages.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class TPCActionMoveInput : TPCAbstractAction
    {
        private DataTPC _character;

        public TPCActionMoveInput(DataTPC character)
        {
            _actionType = TPCActionTypes.move;
            _character = character;
        }
        public float ForwardAxis { get { return _character.MoveAxis.ForwardAxis; } set { _character.MoveAxis.ForwardAxis = value; } }
        public float TurnAxis { get { return _character.MoveAxis.TurnAxis; } set { _character.MoveAxis.TurnAxis = value; } }
        public float StrafeAxis { get { return _character.MoveAxis.StrafeAxis; } set { _character.MoveAxis.StrafeAxis = value; } }
    }
}
