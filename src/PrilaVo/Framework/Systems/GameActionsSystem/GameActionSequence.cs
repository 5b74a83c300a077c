/*
 * Composite game action that plays its serialized list of actions in order, driven by its own
 * UpdateAction. The owner must keep calling UpdateAction until this sequence reports Finished.
 * Execute starts the first element without checking its conditions and needs a non-empty list.
 * Each later step either forwards the update or moves to the next element, and the sequence
 * finishes after its last element.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GameActionSequence : GameAction
    {
        
        [SerializeField]
        private List<GameAction> actions = new List<GameAction>();
        /// <summary>
        /// Element now running; its position is found again with IndexOf when it finishes.
        /// </summary>
        private GameAction currentAction;

        public override void Execute()
        {
            base.Execute();
            currentAction = actions[0];
            currentAction.Execute();
        }

        public override void UpdateAction()
        {
            base.UpdateAction();
            if (!currentAction.Finished)
            {
                currentAction.UpdateAction();
            }
            else
            {
                var index = actions.IndexOf(currentAction);

                if (index < actions.Count - 1)
                {
                    currentAction = actions[index + 1];
                    // When a skipped element's conditions fail, it is marked finished instead of
                    // run. For example, in [A, B, C] where B fails, B.Finish raises OnFinish, and
                    // the next UpdateAction sees B finished and starts C.
                    if (currentAction.CheckConditions())
                    {
                        currentAction.Execute();
                    }
                    else
                    {
                        currentAction.Finish();
                    }
                }
                else if (currentAction.Loop && currentAction.CheckConditions())
                {
                    currentAction.Reset();
                    currentAction.Execute();
                }
                else
                {
                    Finish();
                }
            }
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Cancel()
        {
            base.Cancel();
        }
        
        public override void ForceFinish()
        {
            base.ForceFinish();
        }

        public override bool CheckConditions()
        {
            return base.CheckConditions();
        }
    }
}
