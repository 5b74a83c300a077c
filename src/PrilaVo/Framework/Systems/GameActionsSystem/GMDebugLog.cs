/*
 * Game action that writes its serialized text to the Unity log and finishes in the same Execute
 * call.
 */
namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GMDebugLog : GameAction
    {
        [UnityEngine.SerializeField]
        private string text;
        
        public override void Execute()
        {
            // Logged before base.Execute, so the message appears before OnStart listeners run.
            UnityEngine.Debug.Log(text);
            base.Execute();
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
