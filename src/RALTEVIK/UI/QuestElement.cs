using System;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using I2.Loc;
using PrilaVo;
using PrilaVo.Framework.Common;
using PrilaVo.Framework.Data.Profiles.Notifications;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Systems.Notifies;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.UI;
#if CPA_SDK && (UNITY_ANDROID || UNITY_IOS)
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Project.Features.AppsFlyer;
#endif

namespace RALTEVIK.UI
{
    public class QuestElement : MonoBehaviour
    {
        public static bool tutorialMode = false;

        [SerializeField] private GameObject completeSticker;
        [SerializeField] private Text stickerText;
        [SerializeField] private GameObject infoBlock;
        [SerializeField] private Button lockByLevelButton;

        [SerializeField] private Image icon;
        [SerializeField] private Text nameText;
        [SerializeField] private Slider progressSlider;

        [SerializeField] private Button questInfoButton;
        [SerializeField] private GameObject questLockButton;

        [SerializeField] private QuestInfoPanel questInfoPanel;
        [SerializeField] private Text progressCounter;

        [SerializeField] private int closedByLevelDailyQuestNotifyId;
        [SerializeField] private int closedByDayDailyQuestNotifyId;

        [SerializeField] private Button unlockQuestAdsButton;
        [SerializeField] private Button completeQuestForGoldButton;

        private QuestProfileBase questProfile;

        private void Awake()
        {
            if (questInfoButton && !tutorialMode)
            {
                questInfoButton.onClick.AddListener(QuestInfoButton_OnClick);
            }

            if (unlockQuestAdsButton)
            {
                unlockQuestAdsButton.onClick.AddListener(UnlockQuestAdsButton_OnClick);
            }

            if (lockByLevelButton)
            {
                lockByLevelButton.onClick.AddListener(LockByLevelButton_OnClick);
            }
        }

        private void LockByLevelButton_OnClick()
        {
            var customData = new NotifyCustomData();
            customData.Data = new Dictionary<string, object>
                {{"$0$", LocalizationUtility.GetText(questProfile.EntityWithLevel.Levels.First.ToString())}};
            var profile = EntityProfilesDb.GetProfile(closedByLevelDailyQuestNotifyId) as NotifyProfile;
            MessageDispatcher.SendMessageData(profile.Model.TriggerKey, customData);
        }

        private void UnlockQuestAdsButton_OnClick()
        {
            if (!AdvertisingManager.Instance.IsReadyRewardedVideo(PrilaVo.AdvertisingManager.UnityPlacementIDs.rewardedVideo))
                return;

            AdvertisingManager.Instance.ShowRewardedVideo(() =>
            {
                PlayerDataManager.ForceActivateDailyQuest(questProfile);
                Init(questProfile);
                PlayerDataManager.Save();
            }, PrilaVo.AdvertisingManager.UnityPlacementIDs.rewardedVideo);
        }

        private void QuestInfoButton_OnClick()
        {
            if (questProfile.Model.Category == QuestCategories.Daily)
            {
                var questStatus = PlayerDataManager.GetQuestStatus(questProfile.Id);
                if (questStatus != QuestStatus.Active)
                {
                    var customData = new NotifyCustomData();
                    customData.Data = new Dictionary<string, object>
                        {{"$0$", LocalizationUtility.GetText(questProfile.Model.DayOfWeek.ToString())}};
                    var profile = EntityProfilesDb.GetProfile(closedByDayDailyQuestNotifyId) as NotifyProfile;
                    MessageDispatcher.SendMessageData(profile.Model.TriggerKey, customData);
                    return;
                }
            }

            questInfoPanel.gameObject.SetActive(true);
            questInfoPanel.Init(questProfile);
        }

        private void Update()
        {
            if (questProfile.Model.Category == QuestCategories.Daily)
            {
                if (stickerText == null)
                {
                    return;
                }

                var questStatus = PlayerDataManager.GetQuestStatus(questProfile.Id);
                if (questStatus == QuestStatus.Active)
                {
                    var dailyQuestTimer = TimeSpan.FromSeconds(PlayerDataManager.GetDailyQuestElapsedTime());

                    if (stickerText)
                    {
                        stickerText.text = $"{dailyQuestTimer.Hours:00}:{dailyQuestTimer.Minutes:00}:{dailyQuestTimer.Seconds:00}";
                    }

                    if (unlockQuestAdsButton)
                    {
                        unlockQuestAdsButton.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (stickerText)
                    {
                        stickerText.text = LocalizationUtility.GetText(questProfile.Model.DayOfWeek.ToString());
                    }

                    if (unlockQuestAdsButton)
                    {
                        unlockQuestAdsButton.gameObject.SetActive(true);
                    }

                    if (questInfoButton)
                    {
                        questInfoButton.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (unlockQuestAdsButton)
                {
                    unlockQuestAdsButton.gameObject.SetActive(false);
                }
            }

            var levelRequired = questProfile
                .InLevelRange(PlayerDataManager
                    .GetPlayerAvatar(0)
                    .GetCurrentLevel());
            if (levelRequired == false)
            {
                if (unlockQuestAdsButton)
                {
                    unlockQuestAdsButton.gameObject.SetActive(false);
                }

                if (questInfoButton)
                {
                    questInfoButton.gameObject.SetActive(false);
                }

                if (questLockButton)
                {
                    questLockButton.SetActive(true);
                }
            }
        }

        public void Init(QuestProfileBase profile)
        {
            questProfile = profile;
            var questStatus = PlayerDataManager.GetQuestStatus(profile.Id);
            if (completeSticker)
            {
                if (questProfile.Model.Category == QuestCategories.Daily)
                {
                    completeSticker.gameObject.SetActive(true);
                }
                else
                {
                    completeSticker.SetActive(questStatus == QuestStatus.Completed ||
                                              questStatus == QuestStatus.RewardReceived);
                }
            }

            if (questInfoButton)
            {
                questInfoButton.gameObject.SetActive(questStatus != QuestStatus.Locked);
            }

            if (questLockButton)
            {
                questLockButton.SetActive(questStatus == QuestStatus.Locked);
            }

            if (infoBlock)
            {
                infoBlock.SetActive(questStatus != QuestStatus.Locked);
            }

            if (progressSlider)
            {
                progressSlider.gameObject.SetActive(questStatus == QuestStatus.Active);
            }

            if (progressCounter)
            {
                progressCounter.gameObject.SetActive(questStatus == QuestStatus.Active);
            }
            
            Sprite questSprite = profile.GetSprite(SpriteUsageTypes.StoreUI);
            if (icon)
            {
                icon.sprite = questSprite;
            }

            if (questStatus == QuestStatus.Active)
            {
                if (nameText)
                {
                    nameText.text = profile.Model.Targets[0].GetLocalizedDescription();
                }
            }
            else
            {
                if (nameText)
                {
                    nameText.text = profile.GetLocalizedName();
                }
            }

            int currentAmount = PlayerDataManager.GetQuestTargetsProgress(profile.Id)?.Sum() ?? 0;
            int maximumAmount = profile.Model.Targets.Sum(x => x.QuestTargetProperty.Second);

            if (progressSlider)
            {
                progressSlider.value = 1f * currentAmount / maximumAmount;
            }

            if (progressCounter)
            {
                progressCounter.text = $"{currentAmount} / {maximumAmount}";
            }

            if (lockByLevelButton)
            {
                lockByLevelButton.gameObject.SetActive(!questProfile.InLevelRange(PlayerDataManager
                    .GetPlayerAvatar(0)
                    .GetCurrentLevel()));
                lockByLevelButton.GetComponentInChildren<Text>(true).text =
                    LocalizationUtility.GetText("LvlReq@UIText").Replace("$0$", questProfile.EntityWithLevel.Levels.First.ToString());
            }
        }

        public void ClosedStateWarning(Transform parent)
        {
            SingletonBlueprint<FloatingTextController>.Instance.Populate(parent,
                LocalizationUtility.GetText(questProfile.Model.Descriptions.Index),
                Color.black, 30);
        }
    }
}
