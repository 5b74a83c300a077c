/*
 * A dodge action that only carries a callback taking a direction; StartAction keeps the base
 * no-op, so the callback runs only when something calls OnDodge.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class TPCActionDodgeInput : TPCAbstractAction
    {
        private System.Action<Vector3> _onDodge;
        public System.Action<Vector3> OnDodge { get { return _onDodge; } }
        public TPCActionDodgeInput(System.Action<Vector3> onDodge)
        {
            _onDodge = onDodge;
            _actionType = TPCActionTypes.dodge;
        }
    }
}
