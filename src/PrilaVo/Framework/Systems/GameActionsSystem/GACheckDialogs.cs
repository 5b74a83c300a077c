/*
 * Game action that stays running until a DialogControllerActivator reports that its dialogs are
 * done. Execute hooks OnComplete, raises OnStart, runs the activator's finish-dialog and
 * start-dialog checks in that order, and then starts the dialogs. Finish, Cancel and ForceFinish
 * all unhook the callback, so a later completion from the same activator does not finish this
 * action again.
 */
using RALTEVIK.UI;

namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GACheckDialogs : GameAction
    {
        [UnityEngine.SerializeField]
        private DialogControllerActivator dialogControllerActivator;
        
        public override void Execute()
        {
            // Registered before StartDialogs, so a completion raised from inside that call still
            // reaches OnComplete.
            dialogControllerActivator.SetOnComplete(OnComplete);
            base.Execute();
            dialogControllerActivator.CheckOnFinishDialogs();
            dialogControllerActivator.CheckOnStartDialogs();
            dialogControllerActivator.StartDialogs();
        }

        /// <summary>
        /// The only path to Finish for this action; until the activator calls back, Finished stays
        /// false and the controller keeps calling UpdateAction.
        /// </summary>
        private void OnComplete()
        {
            Finish();
        }

        public override void UpdateAction()
        {
            base.UpdateAction();
        }

        public override void Finish()
        {
            dialogControllerActivator.UnsetOnComplete(OnComplete);
            base.Finish();
        }

        public override void Cancel()
        {
            dialogControllerActivator.UnsetOnComplete(OnComplete);
            base.Cancel();
        }
        
        public override void ForceFinish()
        {
            dialogControllerActivator.UnsetOnComplete(OnComplete);
            base.ForceFinish();
        }

        public override bool CheckConditions()
        {
            return base.CheckConditions();
        }

        public override void Reset()
        {
            base.Reset();
        }
    }
}
