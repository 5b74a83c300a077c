/*
 * Condition that passes as soon as any MarathonProfile is accepted by
 * PlayerDataManager.CheckMarathon. It fails when none qualifies or no profiles exist.
 */
using PrilaVo.Framework.Data.Profiles.Marathons;
using PeldaTia.Framework.Data.Profiles;

namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GCCheckMarathonCondition : GameActionCondition
    {
        public override bool Check()
        {
            var marathons = EntityProfilesDb.GetProfiles<MarathonProfile>();
            foreach (var marathon in marathons)
            {
                if (PlayerDataManager.CheckMarathon(marathon))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
