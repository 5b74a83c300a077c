/*
 * On enable, generates and grants marathon rewards, then lists each marathon that passes
 * CheckMarathon with its progress and advances that progress, saving once if anything changed.
 */
using UnityEngine;
using UnityEngine.UI;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Data.Profiles.Marathons;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;

namespace RALTEVIK.UI
{
	public class MarathonCollectedList : MonoBehaviour
	{
		[SerializeField]
		private MarathonElement elementPrefab;

		[SerializeField]
		private RectTransform container;

		[SerializeField]
		private GameObject rewardsPanel;

		private void OnEnable()
		{
			Load();
		}

		public void Load()
		{
			var items = container.GetComponentsInChildren<MarathonElement>();
			foreach (var item in items)
			{
				Destroy(item.gameObject);
			}

			var rew = PlayerDataManager.GenerateMarathonRewards();

			if (rew != null && rew.Count > 0)
			{
				PlayerDataManager.GetPlayerAvatar(0).AddRewards(rew);
			}
			else
			{
				// With no rewards the screen returns to the previous one, yet the list below is
				// still built.
				GameManager.Instance.UIControl.ToPreviousScreen();
			}
            

			var profiles = EntityProfilesDb.GetProfiles<MarathonProfile>();
			bool needUpdate = false;
			foreach (var profile in profiles)
			{
				if (PlayerDataManager.CheckMarathon(profile))
				{
					// Progress is read before AddMarathonProgress, so the element shows the value
					// prior to this visit's increment.
					int currentProgress = PlayerDataManager.GetMarathonProgress(profile);
					var element = Instantiate(elementPrefab, container);
					element.gameObject.SetActive(true);
					element.Init(profile, currentProgress);

					PlayerDataManager.AddMarathonProgress(profile);

					needUpdate = true;
				}
			}

			if (needUpdate)
				PlayerDataManager.Save();
		}

		public void CollectButton_OnClick()
		{
			// Opens the rewards panel; granting already happened in Load.
			rewardsPanel.gameObject.SetActive(true);
		}
	}
}
