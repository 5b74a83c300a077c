/*
 * Once per second, tries to show one special screen while the current screen is among the target
 * screens. Nothing happens while blocked or until the fighting tutorial is complete. Priority runs
 * marathon, then news, then the starter pack, then rate-us; each tick handles at most one step.
 * News, starter pack and rate-us are tracked by static flags, so each runs once per app session
 * across instances; the marathon check runs on every tick.
 */
using PrilaVo.Framework.Data.Profiles.Marathons;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.News;
using PrilaVo.Framework.Systems.Tutorial;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace RALTEVIK.UI
{
    public class SpecialScreensActivator : MonoBehaviour
    {
        public static bool GlobalBlocker;
        /// <summary>
        /// Static, so the flags are shared by every instance and outlive this object.
        /// </summary>
        private static bool NewsScreenCompleted;
        private static bool RateUsWindowCompleted;
        private static bool CheckStarterPackCompleted;

        [SerializeField]
        [EnumMask]
        private UIController.ScreenTypes targetScreens;


        private void Start()
        {
            // The first check runs after 1 s and then every 1 s.
            InvokeRepeating(nameof(Check), 1, 1);
        }

        public void Check()
        {
            if(GlobalBlocker == true)
            {
                return;
            }

            if (TutorialController.IsTutorialCompleted(TutorialTypes.fighting) == false)
            {
                return;
            }

            // A pending marathon takes priority and ends this tick.
            if (CheckMarathonScreen())
            {
                return;
            }

            if (!NewsScreenCompleted)
            {
                // Returns even when ShowNewsScreen skipped for the wrong screen, so the next tick
                // retries before moving on.
                ShowNewsScreen();
                return;
            }
            else if(!CheckStarterPackCompleted)
            {
                // The flag is set only inside the callback, so until it runs each tick calls
                // ShowSpecialPackPanel again.
                UIController.ShowSpecialPackPanel(() => {
                    CheckStarterPackCompleted = true;
                }, StarterPackTrigger.LoginGame);
            }
            else if (!RateUsWindowCompleted)
            {
                var resistanceQuestStatus = PlayerDataManager.GetQuestStatus(347);
                
                // Rate-us needs at least 2 PvP victories or a received reward on quest 347;
                // otherwise it is retried on later ticks.
                if (PlayerDataManager.PlayerData.PvpVictories >= 2 || resistanceQuestStatus == QuestStatus.RewardReceived)
                {
                    ShowRateUsScreen();
                }
                return;
            }

        }
        private bool CheckMarathonScreen()
        {
            if (!targetScreens.HasFlag(GameManager.Instance.UIControl.CurrentScreen.ScreenType))
            {
                return false;
            }
            bool state = false;
            var profiles = EntityProfilesDb.GetProfiles<MarathonProfile>();
            foreach (var profile in profiles)
            {
                // Every profile is checked with no early exit.
                if (PlayerDataManager.CheckMarathon(profile))
                {
                    state = true;
                }
            }

            if (state)
            {
                GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.marathon);
                // Player data is saved right after switching to the marathon screen.
                PlayerDataManager.Save();
            }
            return state;
        }

        private void ShowNewsScreen()
        {
            if (!targetScreens.HasFlag(GameManager.Instance.UIControl.CurrentScreen.ScreenType))
            {
                return;
            }
            SingletonBlueprint<NewsSystem>.Instance.AddAllNews();
            SingletonBlueprint<NewsSystem>.Instance.ShowNewsScreen();
            // Set only after the news screen is actually shown.
            NewsScreenCompleted = true;
        }

        private void ShowRateUsScreen()
        {
            // This persisted flag suppresses rate-us across sessions; the static flag covers only
            // the current session.
            if (PlayerDataManager.RateUsWindowCompleted)
            {
                return;
            }
            if (!targetScreens.HasFlag( GameManager.Instance.UIControl.CurrentScreen.ScreenType))
            {
                return;
            }
            GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.rateUs);
            RateUsWindowCompleted = true;
        }

    }
}
