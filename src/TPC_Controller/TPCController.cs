/*
 * Connects the current ability state to action handlers. The state reports actions it adds or
 * removes through delegates, and the controller forwards each one to every registered handler
 * while keeping a list of available actions. A handler registered later receives that whole list
 * on registration. Unity's physics and animator callbacks are passed on to the current state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller
{
    public class TPCController : MonoBehaviour
    {
        private TPCAbstractAbility _currentState;
        private List<ITPCActionsHandler> _handlers = new List<ITPCActionsHandler>();
        private List<TPCAbstractAction> _avalibleActions = new List<TPCAbstractAction>();

        public void AddHandler(ITPCActionsHandler handler)
        {
            _handlers.Add(handler);
            // Replays actions that were added before this handler arrived.
            foreach (var action in _avalibleActions)
            {
                handler.AddTPCAction(action);
            }
        }
        public void RemoveHandler(ITPCActionsHandler handler)
        {
            // The handler is not told to remove the actions it already received.
            _handlers.Remove(handler);
        }
        public void Init()
        {
            // Allows setup before Unity calls Awake; the null check in Awake stops a second call
            // from re-initializing.
            Awake();
        }

        private void Awake()
        {
            if (_currentState == null)
            {
                SwitchState(GetComponentInChildren<AbilityInicializer>().Init(transform));
            }
        }

        void SwitchState(TPCAbstractAbility newState)
        {
            _currentState = newState;
            // The delegates are set before OnStart, so actions added during startup already reach
            // the handlers.
            _currentState.OnActionAddedDelegate = AddTPCAction;
            _currentState.OnActionRemovedDelegate = RemoveTPCAction;
            _currentState.OnStart();
        }

        void AddTPCAction(TPCAbstractAction action)
        {
            foreach (var handler in _handlers)
            {
                handler.AddTPCAction(action);
            }
            _avalibleActions.Add(action);
        }
        void RemoveTPCAction(TPCAbstractAction action)
        {
            foreach (var handler in _handlers)
            {
                handler.RemoveTPCAction(action);
            }
            _avalibleActions.Remove(action);
        }

        private void FixedUpdate()
        {
            _currentState.OnFixedUpdate(Time.fixedDeltaTime);
        }

        private void OnAnimatorMove()
        {
            // Passes the fixed timestep here too, not the frame delta.
            _currentState.OnAnimatorMove(Time.fixedDeltaTime);
        }

        void SendEvent()
        {

        }
        void Hit()
        {

        }
    }
}
