/*
 * Describes one quest as serializable data: category, texts, targets, dialogues, a reward id,
 * drops, spawn settings, precursor links, a progress-saving flag, and a day-of-week schedule with
 * a duration. The constructor gives every reference field an empty instance and sets defaults of
 * Story, Monday and 24 hours, so a new quest can be edited without null checks.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Quests
{
    [Serializable]
    public class QuestModel
    {
        public QuestModel()
        {
            category = QuestCategories.Story;
            descriptions = new QuestDescriptionProperty();
            // Pre-sizes the list for one target; the capacity does not limit how many targets can
            // be added.
            targets = new List<QuestTargetComponent>(1);
            dialogues = new List<DialogueComponent>();
            questDrop = new List<QuestDropProperty>();
            questSpawn = new QuestSpawnComponent();
            precursors = new List<QuestLinkProperty>();
            dayOfWeek = DayOfWeek.Monday;
            durationInHours = 24;
        }

        [SerializeField] private QuestCategories category;
        [SerializeField] private QuestDescriptionProperty descriptions;
        [SerializeField] private List<QuestTargetComponent> targets;
        [SerializeField] private List<DialogueComponent> dialogues;
        [SerializeField] private int rewardId;
        [SerializeField] private List<QuestDropProperty> questDrop;
        [SerializeField] private QuestSpawnComponent questSpawn;
        [SerializeField] private List<QuestLinkProperty> precursors;
        [SerializeField] private bool saveProgress;
        [SerializeField] private DayOfWeek dayOfWeek;
        [SerializeField] private int durationInHours;

        public QuestCategories Category { get => category; set => category = value; }
        /// <summary>
        /// Collections and components are get-only, so they are changed in place. Reward reads and
        /// writes rewardId under a different name.
        /// </summary>
        public QuestDescriptionProperty Descriptions => descriptions;
        public List<QuestTargetComponent> Targets => targets;
        public List<DialogueComponent> Dialogues => dialogues;
        public int Reward { get => rewardId; set => rewardId = value; }
        public List<QuestDropProperty> QuestDrop => questDrop;
        public QuestSpawnComponent QuestSpawn => questSpawn;
        public List<QuestLinkProperty> Precursors => precursors;
        public bool SaveProgress { get => saveProgress; set => saveProgress = value; }
        public DayOfWeek DayOfWeek { get => dayOfWeek; set => dayOfWeek = value; }
        public int DurationInHours { get => durationInHours; set => durationInHours = value; }
    }
}
