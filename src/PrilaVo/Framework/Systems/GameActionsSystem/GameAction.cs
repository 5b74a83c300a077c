/*
 * Base class for sequenced game actions. Each lifecycle step raises its own event, and Finish sets
 * the finished flag that controllers and sequences poll. Reset clears that flag so the action can
 * run again. Conditions are AND-ed: an empty list passes, and the first failing condition stops
 * the check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GameAction : MonoBehaviour, IGameAction
    {
        public event Action<IGameAction> OnStart;
        public event Action<IGameAction> OnUpdate;
        public event Action<IGameAction> OnFinish;
        public event Action<IGameAction> OnCancel;
        public event Action<IGameAction> OnForceFinish;
      
        [SerializeField]
        private List<GameActionCondition> conditions = new List<GameActionCondition>();
        [SerializeField]
        private bool resetOnEnable;
        [SerializeField]
        private bool resetOnLevelWasLoaded;

        /// <summary>
        /// Set only by Finish and cleared only by Reset. Cancel and ForceFinish raise their events
        /// but leave it unchanged.
        /// </summary>
        protected bool finished;

        [SerializeField]
        private bool loop;
        
        public bool Loop => loop;
        public bool Finished => finished;
        
        public virtual void Execute()
        {
            OnStart?.Invoke(this);
        }

        public virtual void UpdateAction()
        {
           OnUpdate?.Invoke(this);
        }

        public virtual void Finish()
        {
            finished = true;
            OnFinish?.Invoke(this);
        }

        public virtual void Cancel()
        {
            OnCancel?.Invoke(this);
        }

        public virtual void ForceFinish()
        {
            OnForceFinish?.Invoke(this);
        }

        public virtual bool CheckConditions()
        {
            // Short-circuits, so conditions after the first failure are not evaluated.
            foreach (var condition in conditions)
            {
                if (!condition.Check())
                {
                    return false;
                }
            }
            return true;
        }

        public virtual void Reset()
        {
            finished = false;
        }
    }
}
