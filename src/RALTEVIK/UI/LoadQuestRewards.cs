/*
 * Shows the rewards of the last completed quest in a container and hands control back through
 * OnClose. Load takes the stored rewards and then clears them, and closes at once when there are
 * none. Equipment rewards that meet the inventory check play fusion animations one after another.
 * Closing redirects once to the level-up rewards screen when levels were gained, and inventory is
 * merged whenever the object is disabled.
 */
using System;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Features.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Tests;
using PeldaTia.Project.Features.Rewards.Data;
using PeldaTia.Core;


namespace RALTEVIK.UI
{
    public class LoadQuestRewards : MonoBehaviour
    {
        [SerializeField]
        private RewardElement _prefubRewardElement;

        [SerializeField]
        RectTransform container;

        [SerializeField]
        Button closeButton;

        public event Action OnClose;

        /// <summary>
        /// Limits the level-up redirect to once per Load, so the next click closes the panel.
        /// </summary>
        bool rewardsCompleted = false;

        private void OnDisable()
        {
            // Runs on every disable, including the SetActive(false) calls in this class.
            MergeInventoryUtility.Merge();
        }
        
        void OnEnable()
        {
        }

        public void CloseButton_OnClick()
        {
            // On the first close with gained levels, slots are cleared and the screen switches,
            // but the panel stays active and OnClose is not raised.
            if (PlayerDataManager.GainedLevels > 0 && !rewardsCompleted)
            {
                foreach (var slot in container.GetComponentsInChildren<RewardElement>())
                    Destroy(slot.gameObject);
                GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.levelUpRewardsMainMenu);
                rewardsCompleted = true;
            }
            else
            {
                gameObject.SetActive(false);
                OnClose?.Invoke();
            }
        }

        private void Awake()
        {
            
        }

        public void Load()
        {
            rewardsCompleted = false;
            

            foreach (var slot in container.GetComponentsInChildren<RewardElement>())
                Destroy(slot.gameObject);

            List<Reward> _allSlots = PlayerDataManager.GetLastQuestRewards();

            // With nothing to show, the panel hides and raises OnClose at once, without waiting
            // for a click.
            if ((_allSlots == null) || (_allSlots.Count == 0))
            {
                gameObject.SetActive(false);
                OnClose?.Invoke();
                return;
            }

            ShowRewards(_allSlots);

            // Cleared after display, so a later Load does not show the same rewards again.
            PlayerDataManager.ClearLastQuestRewards();
        }

        private void ShowRewards(List<Reward> rewards)
        {
            List<RewardElement> elementsToAnimate = new List<RewardElement>();
            if (rewards != null)
                foreach (Reward reward in rewards)
                {
                    RewardElement rewardElement = Instantiate(_prefubRewardElement, container).GetComponent<RewardElement>();
                    rewardElement.Init(reward);

                    EntityProfileBase profile = EntityProfilesDb.GetProfile(reward.EntityId);
                    
                    if(profile is EquipmentProfileBase)
                    {
                        var equipmentProfile = profile as EquipmentProfileBase;
                        InventorySlotProperty invRes = PlayerDataManager.GetPlayerAvatar(0).GetInventorySlot(equipmentProfile);

                        // Animates only when the avatar's inventory slot for that equipment has a
                        // Second value above 1.
                        if (invRes.Second > 1)
                            elementsToAnimate.Add(rewardElement);
                    }
                }
            if(elementsToAnimate.Count > 0)
                StartCoroutine(FusionAnimation(elementsToAnimate));
        }

        IEnumerator FusionAnimation(List<RewardElement> elementsToAnimate)
        {
            // Each element's animation finishes before the next starts.
            for (int i = 0; i < elementsToAnimate.Count; i++)
                yield return StartCoroutine(elementsToAnimate[i].FusionAnimation());
            yield return null;
        }
    }
}
