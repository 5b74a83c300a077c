/*
 * Game action that, when executed, walks every MarathonProfile and adds progress for each one that
 * PlayerDataManager.CheckMarathon accepts. It then finishes within the same Execute call, so a
 * controller sees it as Finished right away. The remaining overrides only forward to GameAction.
 */
using PrilaVo.Framework.Data.Profiles.Marathons;
using PeldaTia.Framework.Data.Profiles;

namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GAAddMarathonsProgress : GameAction
    {
        public override void Execute()
        {
            base.Execute();
            
            var marathons = EntityProfilesDb.GetProfiles<MarathonProfile>();
            foreach (var marathon in marathons)
            {
                if (PlayerDataManager.CheckMarathon(marathon))
                {
                    PlayerDataManager.AddMarathonProgress(marathon);
                }
            }
            // Finishing synchronously makes the action instant; GameActionConsequenceController
            // drops it in the same frame it starts.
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
