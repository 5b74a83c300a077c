/*
 * Objects that trigger a TPCAbstractAction from Update. The default handler starts its action on
 * every call, while TPCActionHandlerButtonDown starts it only in the frame the named
 * CrossPlatformInput button goes down. Break is an empty hook that subclasses override to release
 * what they hold.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using TPC_Controller.DZInteractiveObject;
using UnityEngine.AI;
using System;
using TPC_Controller.UI;
using TPC_Controller.AI;

namespace TPC_Controller
{
    public abstract class TPCActionHandlerAbstract
    {
        TPCAbstractAction _action;
        public TPCActionHandlerAbstract(TPCAbstractAction action)
        {
            _action = action;
        }

        public TPCAbstractAction Action
        {
            get
            {
                return _action;
            }
        }

        public virtual void Update(float deltaTime)
        {
            Action.StartAction();
        }

        public virtual void Break()
        {

        }
    }

    public class TPCActionHandlerButtonDown : TPCActionUserHandlerAbstract
    {
        string _buttonName = string.Empty;

        public TPCActionHandlerButtonDown(TPCAbstractAction action, UserControllerData data, string buttonName)
            : base(action, data)
        {
            _buttonName = buttonName;
        }

        public override void Update(float deltaTime)
        {
            // GetButtonDown is true only in the frame of the press, so holding the button starts
            // the action once.
            if (CrossPlatformInputManager.GetButtonDown(_buttonName))
            {
                Action.StartAction();
            }
        }
    }
}
