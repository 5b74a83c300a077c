/*
 * Marks a quest on an arena label. Init stores the quest and sets the icon to the store sprite of
 * the quest type profile when one exists. Update shows a countdown text only for daily quests.
 */
using System;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.QuestSystem;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Quests;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
	public class ArenaQuestMarker : MonoBehaviour
	{
		[SerializeField]
		private Image icon;
		[SerializeField]
		private Text timerText;
		private QuestProfileBase questProfileBase;

		// Update is called once per frame
		void Update()
		{
			if (questProfileBase.Model.Category == QuestCategories.Daily)
			{
				var ts = TimeSpan.FromSeconds(PlayerDataManager.GetDailyQuestElapsedTime());;
				// For example, 3725 seconds shows as 01:02:05; TimeSpan.Hours leaves out whole
				// days.
				timerText.text = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
				timerText.gameObject.SetActive(true);
			}
		}

		public void Init(QuestProfileBase questProfileBase)
		{
			this.questProfileBase = questProfileBase;
			var t = questProfileBase.GetQuestTypeProfile();
			if (t)
			{
				icon.sprite = t.GetSprite(PeldaTia.Framework.Data.Properties.SpriteUsageTypes.StoreUI);
			}
		}
	}
}
