/*
 * Game action that switches the scene's UIController to the serialized screen type and then
 * finishes at once.
 */
using PeldaTia.Features.UI;

namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GAShowScreen : GameAction
    {
        [UnityEngine.SerializeField]
        private UIController.ScreenTypes targetScreenType;
        
        public override void Execute()
        {
            base.Execute();
            // Requires a UIController in the loaded scenes; the first active one found is used.
            var ui = UnityEngine.Object.FindObjectOfType<UIController>();
            ui.SwitchScreen(targetScreenType);
            Finish();
        }

        public override void UpdateAction()
        {
            base.UpdateAction();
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
    }
}
