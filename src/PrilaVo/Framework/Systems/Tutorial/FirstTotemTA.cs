/*
 * Runs the totem tutorials. The step 1 button is found at runtime, next to the first TotemElement
 * in the scene, and the tutorial ends as soon as the province screen becomes available at step 2.
 * For totemFirst, clicking step 0 also grants 2500 soft currency.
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
	public class FirstTotemTA : EntityTutorialActivator
	{
		protected override bool CheckConditionsNextStep()
		{
			if (!base.CheckConditionsNextStep()) return false;

			switch (currentStepNum)
			{
				case 1:
					// With no object assigned for step 1, each poll searches for the button. It
					// returns false even after a successful search, so the step starts on the
					// following poll.
					if (stepsGameObjects[currentStepNum] == null)
					{
						TotemElement totemElements = FindObjectOfType<TotemElement>();
						if (totemElements != null)
						{
							string btnContener = "BuyButton";
                            // totemSecond targets the activate button, and any other type targets
                            // the buy button.
                            if (tutorialType == TutorialTypes.totemSecond)
							{
								btnContener = "ActivateButton";
							}

							if (tutorialType == TutorialTypes.totemFirst)
							{
								// Both lookups search the second child of the totem's parent. For
								// totemFirst, the activate button there is destroyed.
								var totemSellBtn = totemElements.transform.parent.GetChild(1).Find("ActivateButton")?.gameObject;
								if (totemSellBtn != null)
								{
									Destroy(totemSellBtn);
								}
							}


							Transform buyButton = totemElements.transform.parent.GetChild(1).Find(btnContener);
							if (buyButton == null) return false;
							stepsGameObjects[currentStepNum] = buyButton.gameObject;
						}

						return false;
					}

					break;
				case 2:

					// At step 2 an available province screen ends the tutorial as completed,
					// instead of showing the step.
					if (UIController.IsScreenAwalible(UIController.ScreenTypes.province))
					{
						StopTutorial();
                        return false;
                    }

                    break;
			}

			return true;
		}

		protected override void OnClick()
		{
			if (tutorialType == TutorialTypes.totemFirst && currentStepNum == 0)
			{
				// This is necessary because InputField handling not happening when PreblockerUI is added
				PlayerDataManager.AddCurrency(Currency.Soft, 2500);
			}

			base.OnClick();
		}
	}
}
