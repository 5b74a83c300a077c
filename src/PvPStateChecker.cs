/*
 * Waits until the player has fought at least one PvP battle, the PvP check is not globally blocked
 * and the current screen is allowed, then asks PlayerDataPvPExtension.CheckPvPState to report a
 * new group, a weekly reward or battles fought offline. Two independent Invoke loops do the
 * waiting: the group check starts after 1 s and retries every 3 s, and the weekly check starts
 * after 10 s and retries every 10 s. Once its gate passes, each loop makes its call and does not
 * schedule itself again. Group and weekly rewards are sized by the first avatar's level, and
 * offline battle counts go out as a notify message.
 */
using System.Collections.Generic;
using RALTEVIK.UI;
using PrilaVo.Framework.Data.Profiles.Notifications;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.Notifies;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using com.ootii.Messages;
using UnityEngine;

public class PvPStateChecker : MonoBehaviour
{
		/// <summary>
		/// Static and shared by every checker; while true, both loops keep postponing themselves.
		/// </summary>
		public static bool GlobalBlocker = false;
		
        [SerializeField] int notifyProfileId = default;
		[SerializeField, EnumMask] UIController.ScreenTypes targetScreensGroupChanged = default;
		[SerializeField, EnumMask] UIController.ScreenTypes targetScreensWeeklyReward = default;

        void Start()
        {
            Invoke("CheckNewGroupReward", 1);
			Invoke("CheckWeekly", 10);
        }
		
		void CheckNewGroupReward()
		{
				
				// Example of the battle test: 0 victories, 0 fails and 1 escape passes, while all
				// three at 0 retries in 3 s.
				if(GlobalBlocker || !targetScreensGroupChanged.HasFlag(GameManager.Instance.UIControl.CurrentScreen.ScreenType) || (PlayerDataManager.PlayerData.PvpVictories == 0 && PlayerDataManager.PlayerData.PvpFails == 0 && PlayerDataManager.PlayerData.PvpEscapes == 0))
				{
					Invoke("CheckNewGroupReward", 3);
					return;
				}
				
		        // The group callback is passed and the weekly slot is null; after this call the
		        // loop ends.
		        PlayerDataPvPExtension.CheckPvPState(OnNewGroup, null, OnOfflineBattles);
                
		}
		
		void CheckWeekly()
		{
			
			if(GlobalBlocker || !targetScreensWeeklyReward.HasFlag(GameManager.Instance.UIControl.CurrentScreen.ScreenType) || (PlayerDataManager.PlayerData.PvpVictories == 0 && PlayerDataManager.PlayerData.PvpFails == 0 && PlayerDataManager.PlayerData.PvpEscapes == 0))
			{
				Invoke("CheckWeekly", 10);
				return;
			}
			
			// The mirror of the group call: only the weekly callback is passed, and this loop also
			// ends here.
			PlayerDataPvPExtension.CheckPvPState(null, OnWeklyReward, OnOfflineBattles);
		}
		
		private void OnNewGroup(PvPGroupData group)
		{
		    Debug.Log("OnNewGroup" + group.Name);
			// A negative profile id means the group gives no join reward.
			if (group.RewardForJoin < 0)
				return;

			var reward = EntityProfilesDb.GetProfile(group.RewardForJoin) as RewardProfileBase;
			PlayerDataManager.AddPvPGroupReward(reward.GetReward(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel()));

			// Shows whatever GetLastArenaRewards returns, not just the reward added above.
			ListInfoSlotsWidget.ShowReward(PlayerDataManager.GetLastArenaRewards(), ListInfoTypes.None);
		}
		
		private void OnWeklyReward(PvPGroupData group)
		{
		    Debug.Log("OnDailyReward" + group.Name);
			// A negative id means no weekly reward; otherwise the reward is granted and the weekly
			// reward screen opens.
			if (group.RewardWekly < 0)
				return;

			var reward = EntityProfilesDb.GetProfile(group.RewardWekly) as RewardProfileBase;
			PlayerDataManager.AddPvPDailyReward(reward.GetReward(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel()));

			GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.pvpWeklyReward);
		}
		
		private void OnOfflineBattles(int vuctoriesCount, int failesCount)
		{
			var data = new NotifyCustomData();
			// Keys "$0$" and "$1$" carry the victory and fail counts in the message data for the
			// notify profile.
			data.Data = new Dictionary<string, object> { { "$0$", vuctoriesCount }, { "$1$", failesCount } };
			var profileData = EntityProfilesDb.GetProfile(notifyProfileId) as NotifyProfile;
			// The message is sent only if notifyProfileId resolves to a NotifyProfile; the log
			// line runs either way.
			if (profileData != null)
				MessageDispatcher.SendMessageData(profileData.Model.TriggerKey, data, 0);
			Debug.Log("OnOfflineBattles Victories: " + vuctoriesCount + "   Fails: " + failesCount);
		}
}
