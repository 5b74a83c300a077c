/*
 * Runs the level 2 stat-point tutorial. It starts only at player level 2 with unspent Stats
 * currency, and is marked completed when none remain. While it runs, StatUpgradePanel is put in
 * tutorial mode. The dialog quest blockedQuest is registered as blocked with
 * DialogControllerActivator, and the block is lifted on disable, on Breack and on clicks after
 * step 5. The top bar's interactivity is switched off and on around steps 3 to 6.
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
	public class GoToTrainingScreenTA : EntityTutorialActivator
	{
		protected override void Init()
		{
			base.Init();
			// The block is skipped only when the player loads at level 2 with no Stats to spend.
			// At any other level it is added.
			if (PlayerDataManager.GetPlayerAvatar().GetCurrentLevel() == 2 && PlayerDataManager.GetCurrency(Currency.Stats) == 0)
			{
				return;
			}

			DialogControllerActivator.AddBlockedQueste(blockedQuest);
		}

		protected override void OnDisableDoSomthing()
		{
			base.OnDisableDoSomthing();

			ClearDialogBlockers();
		}

		protected override bool CheckConditions()
		{
			if (!base.CheckConditions()) return false;

			if (PlayerDataManager.GetPlayerAvatar().GetCurrentLevel() != 2)
			{
				return false;
			}

			// At level 2 with zero Stats there is nothing to teach, so the tutorial is marked
			// completed.
			if (PlayerDataManager.GetCurrency(Currency.Stats) == 0)
			{
				TutorialController.SetTutorialCompleted(tutorialType);
				return false;
			}

			StatUpgradePanel.tutorialMode = true;

			return true;
		}

		/// <summary>
		/// These checks read currentStepNum after the base call. A step with no object completes
		/// inside that call and has already advanced the counter.
		/// </summary>
		protected override void StartNextStep()
		{
			base.StartNextStep();
			if (currentStepNum == 0)
			{
				stepsGameObjects[currentStepNum].GetComponent<Button>().interactable = true;
			}

			if (currentStepNum == 3)
			{
				UITopBar.ForceSetInteracteble(false);
			}

			if (currentStepNum == 6)
			{
				hidedGameObjects[1].SetActive(true);
				UITopBar.ForceSetInteracteble(true);
			}
		}

		/// <summary>
		/// Step 4 holds while any Stats remain, with the top bar locked. For example, 3 points left
		/// keep it waiting and 0 lets it proceed, which also shows hidedGameObjects[4].
		/// </summary>
		protected override bool CheckConditionsNextStep()
		{
			if (!base.CheckConditionsNextStep()) return false;
			if (currentStepNum == 4)
			{
				UITopBar.ForceSetInteracteble(false);
				if (PlayerDataManager.GetCurrency(Currency.Stats) > 0)
				{
					return false;
				}

				hidedGameObjects[4].SetActive(true);
			}

			return true;
		}

		protected override void Breack()
		{
			base.Breack();
			StatUpgradePanel.tutorialMode = false;
			UITopBar.ForceSetInteracteble(true);
			ClearDialogBlockers();
		}

		protected override void OnClick()
		{
			if (currentStepNum > 5)
			{
				// Events such as a dialog box restart the tutorial
				ClearDialogBlockers();
			}

			base.OnClick();
		}

		private void ClearDialogBlockers()
		{
			DialogControllerActivator.RemoveBlockedQueste(blockedQuest);
		}

		/// <summary>
		/// Serialized, so the inspector value replaces 244.
		/// </summary>
		[SerializeField] int blockedQuest = 244;
	}
}
