/*
 * Gives user-side action handlers shared access to UserControllerData: the player's transform, the
 * current look target and a time before which the target cannot be cleared. Assigning LookTarget
 * keeps one TPCMoveBlock on the player's Human in step with the target. Changing the target
 * removes the old block, and a non-null target gets a new block built from it with 1.2. Assigning
 * the same target again keeps the existing block.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using TPC_Controller.DZInteractiveObject;
using System.Collections.Generic;
using UnityEngine.AI;
using TPC_Controller.UI;

namespace TPC_Controller
{
    public abstract class TPCActionUserHandlerAbstract : TPCActionHandlerAbstract
    {

        UserControllerData _data;
        public TPCActionUserHandlerAbstract(TPCAbstractAction action, 
           UserControllerData data) : base(action)
        {
            _data = data;
        }

        public UserControllerData Data
        {
            get
            {
                return _data;
            }
        }
    }

    public class UserControllerData
    {
        TPCMoveBlock _blockMoveForLookTarget;

        /// <summary>
        /// This is the Time.time until which assigning null to LookTarget is ignored.
        /// </summary>
        float _blockedTimeForLookTarget;
        Transform _lookTarget;
        Transform _transform;

        public UserControllerData(Transform transform)
        {
            _transform = transform;
        }

        public float BlockedTimeForLookTarget
        {
            get
            {
                return _blockedTimeForLookTarget;
            }

            set
            {
                _blockedTimeForLookTarget = value;
            }
        }

        public Transform LookTarget
        {
            get
            {
                return _lookTarget;
            }

            set
            {
                if (value == null)
                {
                    // Clearing is refused while blocked; a non-null target is accepted at any
                    // time.
                    if (Time.time < _blockedTimeForLookTarget)
                    {
                        return;
                    }
                }
                // The Human is looked up from the player's transform on every assignment.
                Human human = InteractiveObject.Get(TPC_Transform) as Human;
                if (value != _lookTarget && _blockMoveForLookTarget != null)
                {
                    human.MoveBlockes.Remove(_blockMoveForLookTarget);
                    _blockMoveForLookTarget = null;
                }
                _lookTarget = value;
                // A block is added only when none exists, either because the old one was just
                // removed or because there was none.
                if (_blockMoveForLookTarget == null && _lookTarget != null)
                {
                    _blockMoveForLookTarget = new TPCMoveBlock(_lookTarget, 1.2f, human);
                    human.MoveBlockes.Add(_blockMoveForLookTarget);
                }
            }
        }

        public Transform TPC_Transform
        {
            get
            {
                return _transform;
            }
        }
    }
}
