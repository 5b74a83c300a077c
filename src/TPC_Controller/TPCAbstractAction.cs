/*
 * Base for character actions. StartAction forwards its optional parameter to a hook that
 * subclasses override and that does nothing by default, and ActionType stays inputJump unless a
 * subclass sets it.
 */
using UnityEngine;

namespace TPC_Controller
{
    public abstract class TPCAbstractAction
    {
        protected TPCActionTypes _actionType = TPCActionTypes.inputJump;
        public TPCActionTypes ActionType { get { return _actionType; } }

        public void StartAction(object parameter = null)
        {
            StartActionProtected(parameter);
        }
        protected virtual void StartActionProtected(object parameter = null)
        {
        }
    }
}
