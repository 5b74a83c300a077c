/*
 * Two action types that run a callback when started, with the action type chosen by the caller and
 * inputJump by default.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class TPCActionOnStartFloat : TPCAbstractAction
    {
        public delegate void OnStartDelegate(float value);
        private OnStartDelegate _onStart;

        public TPCActionOnStartFloat(OnStartDelegate onStart, TPCActionTypes type = TPCActionTypes.inputJump)
        {
            _onStart = onStart;
            _actionType = type;
        }
        protected override void StartActionProtected(object parameter = null)
        {
            // The parameter must be a boxed float; a null, an int or a double fails the unboxing
            // cast.
            _onStart((float)parameter);
        }
    }

    public class TPCActionOnStartUniversal : TPCAbstractAction
    {
        public delegate void OnStartDelegate();
        private OnStartDelegate _onStart;

        public TPCActionOnStartUniversal(OnStartDelegate onStart, TPCActionTypes type = TPCActionTypes.inputJump)
        {
            _onStart = onStart;
            _actionType = type;
        }
        protected override void StartActionProtected(object parameter = null)
        {
            // Any parameter passed to StartAction is ignored.
            _onStart();
        }
    }
}
