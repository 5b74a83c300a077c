/*
 * Runs the tutorial for buying and equipping an item. Init reads the item id from the target
 * quest's first target. While step 2's object is inactive, each poll looks for the list entry for
 * that item, makes it the step 2 target, points step 3 at the panel's equip button and scrolls the
 * list.
 */
using RALTEVIK.UI;
using RALTEVIK.UI.Bank;
using RALTEVIK.UI.fighting;
using DZTimeScale;
using PrilaVo.Framework.Data.Profiles.Notifications;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using PlayFab.ClientModels;
using PlayFab;
using TPC_Controller.AI;
using TPC_Controller;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

namespace PrilaVo.Framework.Systems.Tutorial
{
	public class QuestBuySwordTA : EntityTutorialActivator
	{
		protected override void Init()
		{
			base.Init();
			var quest = EntityProfilesDb.GetProfile(targetQuestID) as QuestProfileBase;
			// This needs targetQuestID to name a quest profile with at least one target.
			targetItemID = quest.Model.Targets[0].QuestTargetProperty.First;
		}

		/// <summary>
		/// Scans every ProfileItemElement under the step 2 object's parent, with i counting up to
		/// the match. For example, if the match is the third of 5, ScrollTo gets 2. Without a
		/// match, the step 2 entry stays unchanged.
		/// </summary>
		private void DetectItemBtn()
		{
			var items = stepsGameObjects[2].transform.parent.GetComponentsInChildren<ProfileItemElement>();
			int i = 0;
			foreach (var itemObj in items)
			{
				i++;
				if (itemObj.Item.First.First == targetItemID)
				{
					stepsGameObjects[2] = itemObj.gameObject;
					break;
				}
			}

			// An inactive match gets no equip lookup yet. The next poll retries through
			// CheckConditionsNextStep.
			if (!stepsGameObjects[2].activeInHierarchy) return;

			stepsGameObjects[3] = stepsGameObjects[2].transform.GetComponentInParent<ProfileItemInfoPanel>().EquipButton.gameObject;
			stepsGameObjects[2].GetComponentInParent<ScrollSnaping>().ScrollTo(items.Length - i, true);
		}

		protected override bool CheckConditionsNextStep()
		{
			if (!base.CheckConditionsNextStep()) return false;

			switch (currentStepNum)
			{
				case 1:
					// Step 1 waits until its object is active in the hierarchy.
					if (!stepsGameObjects[currentStepNum].activeInHierarchy) return false;
					timerDetect = 0; //try activate on first show
					break;
				case 2:
					// While step 2's object is hidden, each poll retries the detection and holds
					// the step.
					if (!stepsGameObjects[currentStepNum].activeInHierarchy)
					{
						DetectItemBtn();
						return false;
					}

					break;
				case 3:
					break;
				case 4:
					break;
			}

			return true;
		}

		private float timerDetect = 0;
		private int targetItemID = -1;
	}
}
