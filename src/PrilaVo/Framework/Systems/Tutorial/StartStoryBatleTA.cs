/*
 * Points the player to one arena on the province map. arenaIndex picks an ArenaProfileBase, and
 * the start waits until that arena is no longer Inactive and its scene object's collider is
 * enabled, meanwhile moving the camera toward it. That object becomes step 0's target, and a click
 * forwards HandleClick to it. Leaving the province screen delays checks by about one second, and
 * running out of steps only breaks the tutorial, so it can run again.
 */
using RALTEVIK.UI;
using RALTEVIK.UI.fighting;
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
	public class StartStoryBatleTA : EntityTutorialActivator
	{
		[SerializeField] private int arenaIndex;
		protected override void Init()
		{
			base.Init();
			// Polls every frame, because the delay counts down by deltaTime on each
			// CheckConditions call.
			checkInterval = 0;
		}

		private float delay;

		protected override void Update()
		{
			base.Update();
			if (GameManager.Instance.UIControl.CurrentScreen.ScreenType != UIController.ScreenTypes.province)
			{
				// Any frame spent away from the province screen resets the delay to 1 second.
				delay = 1;
			}
		}

		protected override bool CheckConditions()
		{
			if (delay > 0)
			{
				// For example, at 60 frames per second about 60 polls pass after returning to the
				// province screen before the real checks run.
				delay -= Time.deltaTime;
				return false;
			}
			if (!base.CheckConditions()) return false;

			if (PlayerDataManager.GetArenaStatus(EntityProfilesDb.GetProfiles<ArenaProfileBase>()[arenaIndex].Id) == ArenaStatus.Inactive)
			{
				return false;
			}

			// Once found, the arena object stays cached as the step 0 target.
			if (stepsGameObjects[0] != null)
			{
				return true;
			}

			GameObject arenaObj = null;
			ArenaProfileBase arenaProfile = EntityProfilesDb.GetProfiles<ArenaProfileBase>()[arenaIndex];
			if (ArenaTrigger.ArenaObjects.ContainsKey(arenaProfile))
			{
				arenaObj = ArenaTrigger.ArenaObjects[arenaProfile];
			}

			if (arenaObj == null) return false;
			Collider point_1 = arenaObj.GetComponent<Collider>();
			// With the collider missing or disabled, the camera is sent to look at the arena
			// unless it is already moving, and the check retries.
			if (point_1 == null || point_1.enabled == false)
			{
				if (!MainMenuCameraController.ZoomingOrMoving)
				{
					MainMenuCameraController.LookOnArena(arenaProfile);
				}

				return false;
			}

			stepsGameObjects[0] = arenaObj.gameObject;
			return true;
		}

		protected override void OnClick()
		{
			if (currentStepNum == 0)
			{
				// Forwards the click to the arena object by message, so its own click handling
				// runs as well.
				stepsGameObjects[currentStepNum].SendMessage("HandleClick");
			}

			base.OnClick();
		}

		/// <summary>
		/// Breack without StopTutorial leaves the tutorial not marked completed, so it can start
		/// again.
		/// </summary>
		protected override void OnLimitStep()
		{
			Breack();
		}
	}
}
