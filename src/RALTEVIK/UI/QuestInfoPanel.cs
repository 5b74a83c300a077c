/*
 * Shows one quest's name, description, progress and possible rewards, and opens its start or
 * finish dialogue. Init must run first: it stores the profile that the dialogue button handler
 * reads, loads rewardsPanel and picks the text by quest status. A click switches to the dialog
 * screen and starts the QuestDialogPanel found in the scene. When the dialogue ends,
 * OnCompleteDialog returns to the previous screen whatever the dialogue order.
 */
using PrilaVo.Framework.Systems;
using LocalizationUtility = RALTEVIK.UI.LocalizationUtility;
using System;
using I2.Loc;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class QuestInfoPanel : MonoBehaviour
    {
        [SerializeField] private Text nameText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Text progressText;
        [SerializeField] private Slider progressSlider;
        [SerializeField] private Button dialogueButton;

        [SerializeField] private LoadPossibleQuestRewards rewardsPanel;

        private QuestProfileBase questProfile;

        private void Awake()
        {
            dialogueButton.onClick.AddListener(DialogueButton_OnClick);
        }

        private void DialogueButton_OnClick()
        {
            var questStatus = PlayerDataManager.GetQuestStatus(questProfile.Id);
            // An active quest plays its OnStart dialogues and a completed or rewarded quest plays
            // its OnFinish dialogues. A click on a locked quest, or on a status without dialogues,
            // does nothing.
            if (questStatus == QuestStatus.Active && questProfile.GetDialogs(DialogueOrders.OnStart) !=
                null &&
                questProfile.GetDialogs(DialogueOrders.OnStart).Count > 0)
            {
                GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.dialog);
                FindObjectOfType<QuestDialogPanel>().Init(questProfile, DialogueOrders.OnStart,
                    OnCompleteDialog);
            }
            else if (questStatus == QuestStatus.Completed ||
                     questStatus == QuestStatus.RewardReceived)
            {
                if (questProfile.GetDialogs(DialogueOrders.OnFinish) != null && questProfile
                    .GetDialogs(DialogueOrders.OnFinish)
                    .Count > 0)
                {
                    GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.dialog);
                    FindObjectOfType<QuestDialogPanel>().Init(questProfile,
                        DialogueOrders.OnFinish, OnCompleteDialog);
                }
            }
        }

        private void OnCompleteDialog(DialogueOrders order)
        {
            GameManager.Instance.UIControl.ToPreviousScreen();
        }

        public void Init(QuestProfileBase profileBase)
        {
            questProfile = profileBase;
            rewardsPanel.Load(profileBase);
            nameText.text = profileBase.GetLocalizedName();

            var questStatus = PlayerDataManager.GetQuestStatus(profileBase.Id);
            // The button is re-enabled on each Init because the Locked case hides it and the panel
            // can be reused for another quest.
            dialogueButton.gameObject.SetActive(true);
            switch (questStatus)
            {
                // Each status reads a different field of Descriptions: Index when locked, First
                // when active, and Second when completed or rewarded. Any other status throws.
                case QuestStatus.Locked:
                    descriptionText.text = LocalizationManager.GetTranslation(profileBase.Model.Descriptions.Index);
                    dialogueButton.gameObject.SetActive(false);
                    break;
                case QuestStatus.Active:
                    descriptionText.text = LocalizationManager.GetTranslation(profileBase.Model.Descriptions.First);
                    
                    // The chance hint is added only when the first quest drop has a chance below
                    // 1.
                    if (profileBase.Model.QuestDrop != null && profileBase.Model.QuestDrop.Count > 0
                        && profileBase.Model.QuestDrop[0].Chance < 1f)
                    {
                        descriptionText.text += "\n" + LocalizationUtility.GetText("QuestChanceHint@UIText");
                    }
                    
                    break;
                case QuestStatus.Completed:
                    descriptionText.text = LocalizationManager.GetTranslation(profileBase.Model.Descriptions.Second);
                    break;
                case QuestStatus.RewardReceived:
                    descriptionText.text = LocalizationManager.GetTranslation(profileBase.Model.Descriptions.Second);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Only the first target and the first progress entry are shown. A null or empty
            // progress list counts as 0.
            var targetComponent = profileBase.Model.Targets[0];
            var proogressList = PlayerDataManager.GetQuestTargetsProgress(profileBase.Id);
            var currentProgress = 0;
            if (proogressList != null && proogressList.Count > 0)
            {
                currentProgress = proogressList[0];
            }
            
            // Finished quests show a full bar and target over target, e.g. "5 / 5", whatever
            // progress is stored.
            if (questStatus == QuestStatus.Completed || questStatus == QuestStatus.RewardReceived)
            {
                progressSlider.value = 1;
                progressText.text =
                    $"{targetComponent.QuestTargetProperty.Second} / {targetComponent.QuestTargetProperty.Second}";
            }
            else
            {
                // Float division gives the fill, e.g. progress 2 against a target of 5 yields 0.4
                // and "2 / 5".
                progressSlider.value = 1f * currentProgress / targetComponent.QuestTargetProperty.Second;
                progressText.text = $"{currentProgress} / {targetComponent.QuestTargetProperty.Second}";
            }
        }
    }
}
