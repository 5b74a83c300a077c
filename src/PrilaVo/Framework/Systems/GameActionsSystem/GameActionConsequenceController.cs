/*
 * Runs queued IGameActions one at a time from Unity's Update. Execute rebuilds the queue from the
 * IGameAction components on this object and its children. Each frame, the head action's conditions
 * are checked once before it starts; a failing head is dropped without running, and a running head
 * is updated until it reports Finished and is then dequeued.
 */
using System.Collections.Generic;

namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GameActionConsequenceController : UnityEngine.MonoBehaviour, IGameActionsController
    {
        /// <summary>
        /// The action now running. It is always the head of the list, which lets RemoveFirst
        /// dequeue it.
        /// </summary>
        private IGameAction currentAction ;
        private LinkedList<IGameAction> actions = new LinkedList<IGameAction>();
        
        public void Execute()
        {
            actions.Clear();
            // GetComponentsInChildren includes this GameObject and, by default, only active
            // children, so inactive actions are not queued.
            var actionList = GetComponentsInChildren<IGameAction>();

            foreach (var action in actionList)
            {
                actions.AddLast(action);
            }
        }
        
        public void AddAction(IGameAction action)
        {
            actions.AddLast(action);
        }
        
        public void RemoveAction(IGameAction action)
        {
            actions.Remove(action);
        }
        
        /// <summary>
        /// At most one action starts per frame. An action that finishes inside Execute is removed
        /// in that same frame, and the next one starts on the following frame.
        /// </summary>
        protected virtual void Update()
        {
            if (currentAction == null)
            {
                if (actions.Count > 0)
                {
                    currentAction = actions.First.Value;
                    if (currentAction.CheckConditions())
                    {
                        currentAction.Execute();
                    }
                    else
                    {
                        // A failed condition skips the action permanently; it is not retried
                        // later.
                        actions.RemoveFirst();
                        currentAction = null;
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            
            if (!currentAction.Finished)
            {
                currentAction.UpdateAction();
            }
            else
            {
                // Finished actions are dequeued without Reset, so re-adding one keeps its finished
                // state.
                actions.RemoveFirst();
                currentAction = null;
            }
        }
    }
}
