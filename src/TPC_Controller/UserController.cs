/*
 * Player-side action handler for the TPC controller. On enable it registers with the
 * TPCController, receives actions through ITPCActionsHandler, and wraps move and jump actions in
 * per-type handlers that it updates each frame from a cached array. It also holds a look target;
 * when the human adds an attack interaction, it points that interaction at the look target's
 * interactive object. The last UserController to wake becomes the static Inst.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller
{
    public class UserController: MonoBehaviour, ITPCActionsHandler
    {
        UserControllerData _data;
        /// <summary>
        /// A snapshot of the dictionary's values, rebuilt on each add or remove so Update walks an
        /// array.
        /// </summary>
        TPCActionHandlerAbstract[] _handlers;

        /// <summary>
        /// Keyed by action type, so there is at most one handler per type; adding a second action
        /// of the same type makes Dictionary.Add throw.
        /// </summary>
        Dictionary<TPCActionTypes, TPCActionHandlerAbstract> _actionHandlers = new Dictionary<TPCActionTypes, TPCActionHandlerAbstract>();

        public float BlockedTimeForLookTarget
        {
            get
            {
                return _data.BlockedTimeForLookTarget;
            }

            set
            {
                _data.BlockedTimeForLookTarget = value;
            }
        }

        public Transform LookTarget
        {
            get
            {
                return _data.LookTarget;
            }

            set
            {
                _data.LookTarget = value;
            }
        }

        #region Singleton
        private static UserController inst = null;
        public static UserController Inst
        {
            get
            {
                return inst;
            }
        }
        #endregion

        #region Implement ITPCActionsHandler

        public void AddTPCAction(TPCAbstractAction action)
        {
            TPCActionUserHandlerAbstract handler = null;

            // Only move and inputJump get handlers; all other types are ignored here.
            switch (action.ActionType)
            {
                case TPCActionTypes.move:
                    handler = new TPCActionHandlerMove(action, _data);
                    break;                    
                case TPCActionTypes.inputJump:
                    handler = new TPCActionHandlerButtonDown(action, _data, "Jump");
                    break;

            }

            if (handler != null)
            {
                _actionHandlers.Add(action.ActionType, handler);

                _handlers = new TPCActionHandlerAbstract[_actionHandlers.Count];
                _actionHandlers.Values.CopyTo(_handlers, 0);
            }
        }

        public void RemoveTPCAction(TPCAbstractAction action)
        {
            TPCActionHandlerAbstract handler;
            if (_actionHandlers.TryGetValue(action.ActionType, out handler))
            {
                // Removes under the stored handler's own action type, which equals the key just
                // looked up.
                _actionHandlers.Remove(handler.Action.ActionType);

                // The handler's Break is called once it is out of the map, before the array is
                // rebuilt.
                handler.Break();

                _handlers = new TPCActionHandlerAbstract[_actionHandlers.Count];
                _actionHandlers.Values.CopyTo(_handlers, 0);
            }
        }

        #endregion

        void Awake()
        {
            inst = this;

            // Keeps Update from iterating null when no action has been added yet.
            if (_handlers == null)
            {
                _handlers = new TPCActionHandlerAbstract[0];
            }

            // Both the look target and the blocked time are read from this data, so nothing may
            // access them before Awake.
            _data = new UserControllerData(transform);

            gameObject.AddComponent<TPCStaticActionListner>();

            // OnEnable's call can find no human yet; retrying after 1 second subscribes if one has
            // appeared by then.
            Invoke("InitInteractions", 1f);
        }

        void InitInteractions()
        {
            if (TPCStaticActionListner.TPCHuman == null)
            {
                return;
            }

            // Unsubscribing before subscribing keeps the handler attached once, even when
            // InitInteractions runs from both OnEnable and the delayed Invoke.
            TPCStaticActionListner.TPCHuman.OnAddActiveInteraction -= OnAddInteraction;
            TPCStaticActionListner.TPCHuman.OnAddActiveInteraction += OnAddInteraction;
        }

        private void OnEnable()
        {
            InitInteractions();
            // A TPCController on this object is required; enabling or disabling without one
            // throws.
            GetComponent<TPCController>().AddHandler(this);
        }

        private void OnDisable()
        {
            GetComponent<TPCController>().RemoveHandler(this);

            if (TPCStaticActionListner.TPCHuman == null)
            {
                return;
            }
            TPCStaticActionListner.TPCHuman.OnAddActiveInteraction -= OnAddInteraction;
        }

        void OnAddInteraction(DZInteractiveObject.Interaction intr)
        {
            DZInteractiveObject.AttackInteraction attackInteraction = intr as DZInteractiveObject.AttackInteraction;
            if (attackInteraction == null)
            {
                return;
            }

            // A non-attack interaction or a missing look target leaves the interaction untouched.
            if (_data.LookTarget == null)
            {
                return;
            }


            attackInteraction.TargetToAttack = DZInteractiveObject.InteractiveObject.Get(_data.LookTarget);
        }


        void Update()
        {
            foreach (TPCActionHandlerAbstract handler in _handlers)
            {
                // Each handler gets the frame's delta time in the order they were copied from the
                // dictionary.
                handler.Update(Time.deltaTime);
            }
        }
    }
}
