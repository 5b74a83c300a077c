/*
 * Base for a tree of abilities that share one DataTPC. Each fixed step a node polls every child's
 * Codition, starting children that turn positive and exiting those that drop to zero or below. It
 * then updates the active children before its own FixedUpdate, and animator moves follow the same
 * active set. Actions registered by an ability are announced through added and removed delegates,
 * which the property setters push down the whole subtree. That way one listener at the root hears
 * every node.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller {
    public class TPCAbstractAbility {

        public delegate void TPCActionDelegate (TPCAbstractAction action);
        protected DataTPC _tpcData = null;

        /// <summary>
        /// Holds the children that have been started and not yet exited, in the order they were
        /// started.
        /// </summary>
        List<TPCAbstractAbility> _activeSubAbilitys = new List<TPCAbstractAbility>();
        List<TPCAbstractAbility> _subAbilitys = new List<TPCAbstractAbility>();

        TPCActionDelegate onActionAddedDelegate;
        TPCActionDelegate onActionRemovedDelegate;
        protected List<TPCAbstractAction> _avalibleActions = new List<TPCAbstractAction>();

        public TPCAbstractAbility (DataTPC data) {
            _tpcData = data;
        }

        public void AddSubAbility (TPCAbstractAbility ability) {
            _subAbilitys.Add(ability);
            // Gives the new child the parent's current delegates. Delegates set on the parent
            // later still reach this child through the property setters.
            ability.OnActionAddedDelegate = OnActionAddedDelegate;
            ability.OnActionRemovedDelegate = OnActionRemovedDelegate;
        }

        public TPCActionDelegate OnActionAddedDelegate {
            get => onActionAddedDelegate;
            set {
                onActionAddedDelegate = value;
                foreach (TPCAbstractAbility item in _subAbilitys) {
                    item.OnActionAddedDelegate = onActionAddedDelegate;
                }
            }
        }

        public TPCActionDelegate OnActionRemovedDelegate {
            get => onActionRemovedDelegate;
            set {
                onActionRemovedDelegate = value;
                foreach (TPCAbstractAbility item in _subAbilitys) {
                    item.OnActionRemovedDelegate = onActionRemovedDelegate;
                }
            }
        }

        protected void AddTPCAction (TPCAbstractAction action) {
            _avalibleActions.Add(action);
            if (onActionAddedDelegate != null) {
                onActionAddedDelegate(action);
            }
        }

        protected void RemoveTPCAction (TPCAbstractAction action) {
            _avalibleActions.Remove(action);
            if (onActionRemovedDelegate != null) {
                onActionRemovedDelegate(action);
            }
        }

        public virtual int Codition () {
            return 0;
        }

        public void OnStart () {
            Start();
        }

        protected virtual void Start () { }

        public void OnExit () {
            // Active children exit first, so the deepest nodes exit before their parents. The list
            // is then cleared so that a later positive condition starts them again.
            foreach (TPCAbstractAbility item in _activeSubAbilitys) {
                item.OnExit();
            }
            _activeSubAbilitys.Clear();

            // Each pass removes the first action and fires the removed delegate for it, so
            // listeners hear about every action before Exit runs.
            while (_avalibleActions.Count > 0) {
                TPCAbstractAction action = _avalibleActions[0];
                RemoveTPCAction(action);
            }
            _avalibleActions.Clear();

            Exit();
        }

        protected virtual void Exit () { }

        public void OnFixedUpdate (float deltaTime) {
            foreach (TPCAbstractAbility item in _subAbilitys) {
                // Codition is called twice per child per step and can change between the two
                // calls. A child that is positive at the first call but not at the second is
                // started and exited in the same step, with no update.
                if (item.Codition() > 0 && !_activeSubAbilitys.Contains(item)) {
                    item.OnStart();
                    _activeSubAbilitys.Add(item);
                }

                if (item.Codition() <= 0 && _activeSubAbilitys.Contains(item)) {
                    item.OnExit();
                    _activeSubAbilitys.Remove(item);
                }
            }
            // Children started in this step are updated here as well, before the parent's own
            // FixedUpdate.
            foreach (TPCAbstractAbility item in _activeSubAbilitys) {
                item.OnFixedUpdate(deltaTime);
            }

            FixedUpdate(deltaTime);
        }

        /// <summary>
        /// Only children active as of the last fixed step receive animator moves; conditions are
        /// not re-checked here.
        /// </summary>
        public void OnAnimatorMove (float deltaTime) {

            foreach (TPCAbstractAbility item in _activeSubAbilitys) {
                item.OnAnimatorMove(deltaTime);
            }

            AnimatorMove(deltaTime);
        }

        protected virtual void FixedUpdate (float deltaTime) { }
        protected virtual void AnimatorMove (float deltaTime) { }
    }
}
