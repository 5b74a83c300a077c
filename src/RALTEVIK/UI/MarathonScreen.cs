/*
 * Decides whether the marathon screen may stay open, switching to the province screen when it is
 * blocked or no marathon profile passes CheckMarathon.
 */
using PrilaVo.Framework.Data.Profiles.Marathons;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace RALTEVIK.UI
{
    public class MarathonScreen : MonoBehaviour
    {
        public static bool GlobalBlocker = false;

        public void CheckMarathons()
        {
            if(GlobalBlocker)
            {
                GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.province);
                return;
            }
            bool state = false;
            var profiles = EntityProfilesDb.GetProfiles<MarathonProfile>();
            // Every profile is checked with no early exit; any single pass keeps the screen.
            foreach (var profile in profiles)
            {
                if (PlayerDataManager.CheckMarathon(profile))
                {
                    state = true;
                }
            }
            if (state == false)
            {
                GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.province);
            }
        }
    }
}
