/*
 * Scene-persistent singleton that collects the quest dialogs due to play and plays them one at a
 * time through QuestDialogPanel. When a quest completes, it queues and starts OnFinish dialogs at
 * once if the current screen is in targetScreens and the scene is Main or UI; otherwise it sets
 * needCheck so Update does it later. CheckDialogs scans every quest profile and enqueues at most
 * one entry per quest id. StartDialogs plays the head of the queue, and the panel's completion
 * callback calls StartDialogs again, so the queue drains one dialog per completion. When the queue
 * is empty, the dialog screen closes and OnComplete subscribers run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Tests;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.WorldMap;
using PeldaTia.Project.Features.Rewards.Data;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using static PeldaTia.QuestStatus;
using PeldaTia;
using RALTEVIK.UI;

namespace RALTEVIK.UI
{
    public class DialogControllerActivator : SingletonBlueprint<DialogControllerActivator>
    {
        [SerializeField]
        private QuestDialogPanel dialogPanel;
        [SerializeField, EnumMask]
        private UIController.ScreenTypes targetScreens;
        /// <summary>
        /// The entry being played: First is the quest id and Second is the dialog order.
        /// </summary>
        QuestDialogProperty currentDialog;
        /// <summary>
        /// Set when a quest completes while the screen or scene is unsuitable; Update consumes it.
        /// </summary>
        private bool needCheck;
        // A dialog is on screen and not yet finished.
        private bool playing;
        /// <summary>
        /// Pending dialogs in play order; CheckDialogs keeps it to one entry per quest id.
        /// </summary>
        Queue<QuestDialogProperty> dialogs = new Queue<QuestDialogProperty>();
        
        /// <summary>
        /// Static, so blocks outlive the instance. Add allows duplicates, and Remove drops one
        /// occurrence, so a quest added twice needs two removals.
        /// </summary>
        private static List<int> blockedQuestes = new List<int>();

        private event Action OnComplete;

        protected override void Awake()
        {
            // A second copy destroys itself without subscribing to quest completion.
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(this.gameObject);
            }
            else
            {
                Destroy(this.gameObject);
                return;
            }

            // Only the surviving instance subscribes, so each completed quest is handled once.
            PlayerDataManager.OnCompleteQuest += PlayerDataManagerOnCompleteQuest;
        }

        private void Update()
        {
            // needCheck stays set until both the screen and the scene conditions hold in the same
            // frame.
            if (needCheck)
                if (targetScreens.HasFlag(GameManager.Instance.UIControl.CurrentScreen.ScreenType))
                    if (SceneManager.GetActiveScene().name == "Main" || SceneManager.GetActiveScene().name == "UI")
                    {
                        CheckOnFinishDialogs();
                        StartDialogs();
                        needCheck = false;
                    }
        }

        public static void AddBlockedQueste(int quest)
        {
            blockedQuestes.Add(quest);
        }
        
        public static void RemoveBlockedQueste(int quest)
        {
            if (!blockedQuestes.Contains(quest))
                return;
            blockedQuestes.Remove(quest);
        }

        private void PlayerDataManagerOnCompleteQuest(QuestProfileBase profileBase)
        {
            // Same gate as Update; failing it defers the work to Update through needCheck.
            if (targetScreens.HasFlag(GameManager.Instance.UIControl.CurrentScreen.ScreenType)
                && (SceneManager.GetActiveScene().name == "Main" || SceneManager.GetActiveScene().name == "UI"))
            {
                CheckOnFinishDialogs();
                StartDialogs();
            }
            else
                needCheck = true;
        }

        public void CheckQuests()
        {
            QuestController.Instance.CheckQuestsActivation();
        }

        public void CheckOnStartDialogs()
        {
            CheckDialogs(DialogueOrders.OnStart);
        }

        public void CheckOnFinishDialogs()
        {
            CheckDialogs(DialogueOrders.OnFinish);
        }

        public void CheckOnStartInBattleDialogs()
        {
            CheckDialogs(DialogueOrders.OnStartInBattle);
        }

        public void CheckOnFinishInBattleDialogs()
        {
            CheckDialogs(DialogueOrders.OnFinishInBattle);
        }

        /// <summary>
        /// Filters by order: OnStart needs an Active quest, and OnFinish or OnFinishInBattle need a
        /// Completed one. Both in-battle orders also need the quest to be in the current arena and
        /// that arena to have a non-PvP mode component.
        /// </summary>
        public void CheckDialogs(DialogueOrders order)
        {
            var allQuests = EntityProfilesDb.GetProfiles<QuestProfileBase>();

            foreach (var quest in allQuests)
            {
                var questState = PlayerDataManager.GetQuestStatus(quest.Id);

                if(blockedQuestes.Contains(quest.Id))
                    continue;

                if (order == DialogueOrders.OnStart && questState != QuestStatus.Active)
                    continue;

                if ((order == DialogueOrders.OnFinish || order == DialogueOrders.OnFinishInBattle) && questState != QuestStatus.Completed)
                    continue;

                if (order == DialogueOrders.OnFinishInBattle)
                {
                    if (questState != QuestStatus.Completed )
                        continue;
                    if (!quest.HasQuestInArena(BattleGenerator.StaticBattleGenerator.CurrentArena))
                        continue;
                    ModesComponent modesComponent = PlayerDataManager.GetCurrentArenaMode(BattleGenerator.StaticBattleGenerator.CurrentArena);
                    // A missing mode component is treated like PvP and skipped.
                    if ( modesComponent == null || modesComponent.Mode == ArenaMode.PvP)
                        continue;
                }
                    
                
                if (order == DialogueOrders.OnStartInBattle)
                {
                    
                    if (questState != QuestStatus.Active)
                        continue;
                    if (!quest.HasQuestInArena(BattleGenerator.StaticBattleGenerator.CurrentArena))
                        continue;
                    ModesComponent modesComponent = PlayerDataManager.GetCurrentArenaMode(BattleGenerator.StaticBattleGenerator.CurrentArena);
                    if ( modesComponent == null || modesComponent.Mode == ArenaMode.PvP)
                        continue;
                }

                // Skips dialogs already marked completed for this order and quests with no dialogs
                // for it.
                var isComplete = PlayerDataManager.QuestDialogCompleted(quest, order);
                var dialogsCount = quest.GetDialogs(order);

                if (!isComplete && dialogsCount.Count > 0)
                {
                    bool hasQuest = false;
                    // Deduplication is by quest id only: if a quest's OnStart entry is still
                    // queued, its OnFinish entry is not added in this pass.
                    foreach (QuestDialogProperty dialog in dialogs)
                    {
                        if (dialog.First == quest.Id)
                        {
                            hasQuest = true;
                            break;
                        }
                    }

                    if (!hasQuest)
                        dialogs.Enqueue(new QuestDialogProperty(quest.Id, order));
                }
            }
        }

        /// <summary>
        /// OnComplete runs each time StartDialogs finds the queue empty; handlers stay until
        /// UnsetOnComplete removes them.
        /// </summary>
        public void SetOnComplete(Action onComplete)
        {
            OnComplete += onComplete;
        }

        public void UnsetOnComplete(Action onComplete)
        {
            OnComplete -= onComplete;
        }

        private void OnCompleteDialog(DialogueOrders order)
        {
            // Clearing playing first lets StartDialogs pass its guard and move to the next entry.
            playing = false;
            StartDialogs();
            PlayerDataManager.Save();
        }

        /// <summary>
        /// Plays the head of the queue. Entries whose dialog was already completed are dropped
        /// recursively; an empty queue leaves the dialog screen and fires OnComplete. While a dialog
        /// is still on screen a second start waits for it: its end plays the rest.
        /// </summary>
        public void StartDialogs()
        {
            UIController uiController = FindObjectOfType<UIController>();
            // A dialog still on the dialog screen blocks a new start; its completion callback
            // resumes the queue.
            if (playing && uiController.CurrentScreen.ScreenType == UIController.ScreenTypes.dialog)
                return;
            if (dialogs.Count > 0)
            {
                currentDialog = dialogs.Peek();
                QuestProfileBase quest = EntityProfilesDb.GetProfile(currentDialog.First) as QuestProfileBase;

                // Checked again here because an entry may have been completed after it was queued.
                if (!PlayerDataManager.QuestDialogCompleted(quest, currentDialog.Second))
                {
                    if (uiController.CurrentScreen.ScreenType != UIController.ScreenTypes.dialog)
                        uiController.SwitchScreen(UIController.ScreenTypes.dialog);
                    dialogPanel.Init(quest, currentDialog.Second, OnCompleteDialog);
                    playing = true;
                    // The dialog is marked completed as it starts, not when the panel finishes.
                    PlayerDataManager.CompleteQuestDialog(quest, currentDialog.Second);

                    // Closing the quest and rechecking activation can make other quests Active;
                    // their OnStart dialogs are queued behind the rest.
                    if (currentDialog.Second == DialogueOrders.OnFinish)
                    {
                        PlayerDataManager.CloseQuest(quest);

                        QuestController.Instance.CheckQuestsActivation();

                        CheckOnStartDialogs();

                        PlayerDataManager.Save();
                    }

                    // Dequeue runs last; new entries went to the tail, so this still removes the
                    // entry just started.
                    dialogs.Dequeue();
                }
                else
                {
                    // Already completed entries are dropped; the recursion is as deep as the run
                    // of such entries.
                    dialogs.Dequeue();
                    StartDialogs();
                }
            }
            else
            {
                // The dialog screen is left only in the Main or UI scene, but OnComplete fires in
                // any scene.
                if (SceneManager.GetActiveScene().name == "Main" || SceneManager.GetActiveScene().name == "UI")
                    if (uiController.CurrentScreen.ScreenType == UIController.ScreenTypes.dialog)
                        uiController.ToPreviousScreen();
                
                OnComplete?.Invoke();
            }
        }
    }
}
