/*
 * Tracks one player's state for a single quest: its status, start and end time stamps, per-target
 * progress counts, and which dialogue orders have already been played. It also holds an add-daily
 * index that starts at -1. SetStatus is the path that stamps times from the server clock, while
 * the Status setter changes the status alone. Completed dialogues behave as a set, filled by
 * CompleteDialogue and emptied by CancelDialogs.
 */
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Quests;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties.Player
{
    [Serializable]
    public class QuestProperty
    {
        [SerializeField]
        private int questId;

        [SerializeField]
        private QuestStatus status;

        [SerializeField]
        private string startDateTime;

        [SerializeField]
        private string endDateTime;

        [SerializeField]
        private List<int> currentProgresses = new List<int>();

        [SerializeField]
        private List<DialogueOrders> completedDialogues = new List<DialogueOrders>();

        [SerializeField]
        private int addDailyIndex = -1;

        public QuestProperty(int questId)
        {
            this.questId = questId;
            status = QuestStatus.Locked;

            // The id must resolve to a QuestProfileBase; otherwise the as cast gives null and
            // reading Model throws. The progress list is created empty with capacity for one entry
            // per target, so its Count starts at zero.
            var questProfile = EntityProfilesDb.GetProfile(questId) as QuestProfileBase;
            currentProgresses = new List<int>(questProfile.Model.Targets.Count);
        }

        public int QuestId
        {
            get { return questId; }
        }

        public QuestStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public List<int> CurrentProgresses
        {
            get { return currentProgresses; }
        }

        public string StartDateTime
        {
            get { return startDateTime; }
            set { startDateTime = value; }
        }

        public string EndDateTime
        {
            get { return endDateTime; }
            set { endDateTime = value; }
        }

        public int AddDailyIndex
        {
            get { return addDailyIndex; }
            set { addDailyIndex = value; }
        }

        public void SetStatus(QuestStatus status)
        {
            this.status = status;

            switch (status)
            {
                case QuestStatus.Locked:
                    break;
                case QuestStatus.Active:
                    // Times are taken from PlayFabLogin.ServerDateTime rather than the device
                    // clock, and written in the "G" format of the current culture.
                    startDateTime = PlayFabLogin.ServerDateTime.ToString("G");
                    break;
                case QuestStatus.Completed:
                    endDateTime = PlayFabLogin.ServerDateTime.ToString("G");
                    break;
                case QuestStatus.RewardReceived:
                    break;
                default:
                    // Any value outside the four listed statuses throws, after the status field
                    // has already been assigned.
                    throw new ArgumentOutOfRangeException("status", status, null);
            }
        }

        public void CompleteDialogue(DialogueOrders order)
        {
            if (completedDialogues.Contains(order))
            {
                return;
            }

            completedDialogues.Add(order);
        }

        public void CancelDialogs()
        {
            completedDialogues.Clear();
        }

        public bool IsDialogueCompleted(DialogueOrders order)
        {
            return completedDialogues.Contains(order);
        }
    }
}
