/*
 * Plays one quest dialog line by line through a DialogController built from the first dialog of
 * the given order. Init sets the completion callback, and moving past the last line acts like
 * skip. For an OnFinish dialog with pending quest rewards, skip opens the rewards panel and hides
 * the replica panel. Closing the rewards panel restores the replica panel and reports completion.
 * Otherwise completion fires directly, and the parent CanvasGroup stays non-interactive until the
 * next Init.
 */
using System;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;
using UnityEngine.UI;


namespace RALTEVIK.UI
{
    public class QuestDialogPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject leftAvatar;
        [SerializeField]
        private GameObject rightAvatar;

        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Text replicaText;

        [SerializeField]
        private Button skipDialogButton;
        [SerializeField]
        private Button skipDialogVisualButton;
        [SerializeField]
        private LoadQuestRewards rewardsPanel;
        [SerializeField]
        private GameObject replicaPanel;

        DialogController dialogController;
        /// <summary>
        /// Assigned rather than added in Init, so each Init replaces the previous callback.
        /// </summary>
        private event Action<DialogueOrders> OnComplete;

        private void Awake()
        {
            skipDialogButton?.onClick.AddListener(SkipDialogButton_OnClick);
            skipDialogVisualButton?.onClick.AddListener(SkipDialogButton_OnClick);
            // Subscribed once, so reward closing reports completion for whichever dialog is
            // current.
            rewardsPanel.OnClose += RewardsPanelOnClose;
        }
        
        private void OnEnable()
        {
            replicaPanel.gameObject.SetActive(true);
        }

        private void RewardsPanelOnClose()
        {
            replicaPanel.gameObject.SetActive(true);
            OnComplete?.Invoke(dialogController.GetCurrentDialogOrder());
        }

        private void SkipDialogButton_OnClick()
        {
            var rewards = PlayerDataManager.GetLastQuestRewards();

            if ( 
                dialogController.GetCurrentDialogOrder() == DialogueOrders.OnFinish &&  
                 rewards != null && rewards.Count > 0)
            {
                // A second press while the rewards panel is open does nothing.
                if (!rewardsPanel.gameObject.activeSelf)
                {
                    rewardsPanel.gameObject.SetActive(true);
                    replicaPanel.gameObject.SetActive(false);
                    rewardsPanel.Load();
                }
            }
            else
            {
                // Reports completion without showing rewards; interaction is then turned off.
                OnComplete?.Invoke(dialogController.GetCurrentDialogOrder());
                GetComponentInParent<CanvasGroup>().interactable = false;
                
            }
            
            
        }

        public void NextReplicaButton_OnClick()
        {
            if (dialogController.HasNextReplica())
            {
                dialogController.NextReplica();
                ShowCurrentReplica();
            }
            else
            {
                SkipDialogButton_OnClick();
            }
        }

        public void Init(QuestProfileBase questProfile, DialogueOrders order, Action<DialogueOrders> onComplete)
        {
            var dialogs = questProfile.GetDialogs(order);
            // Uses only the first dialog of the order; CheckDialogs queues entries only when the
            // list is non-empty.
            dialogController = new DialogController(dialogs[0]);
            ShowCurrentReplica();
            OnComplete = onComplete;
            GetComponentInParent<CanvasGroup>().interactable = true;
        }

        /// <summary>
        /// Shows the current line: the speaker's portrait on its side, the speaker's name and the text.
        /// </summary>
        private void ShowCurrentReplica()
        {
            bool left = dialogController.GetCurrentReplicaPlacement() == ReplicaPlacements.Left;
            leftAvatar.SetActive(left);
            rightAvatar.SetActive(!left);
            (left ? leftAvatar : rightAvatar).GetComponentInChildren<Image>(true).sprite = dialogController.GetCurrentReplicaSprite();
            nameText.text = dialogController.GetCurrentReplicaActorName();
            replicaText.text = dialogController.GetCurrentReplicaContent();
        }
    }
}
