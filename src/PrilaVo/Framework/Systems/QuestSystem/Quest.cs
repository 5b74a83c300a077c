/*
 * Builds one QuestTarget per target entry in a quest profile and collects their events into
 * quest-level events. Each target subscribes to game events in its own constructor, so tracking
 * starts once Init runs. When a target completes, Quest breaks it so it stops listening, reports
 * it, and marks the quest done when every target has completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class Quest
    {
        private List<QuestTarget> questTargets = new List<QuestTarget>();

        private QuestProfileBase questProfile;
        /// <summary>
        /// This is set only in QuestTargetOnComplete, once all targets report completion.
        /// </summary>
        private bool completed;

        public event Action<Quest> OnComplete;
        public event Action<Quest,QuestTarget> OnCompleteTarget;
        public event Action<Quest,QuestTarget> OnChangeTargetProgress;

        public Quest(QuestProfileBase profileBase)
        {
            Init(profileBase);
        }

        public QuestProfileBase QuestProfile => this.questProfile;

        public List<QuestTarget> QuestTargets => this.questTargets;

        public bool Completed => this.completed;

        /// <summary>
        /// Init appends to questTargets without clearing it, so a second call adds a second set of
        /// targets. The loop index becomes each target's id, matching its position in the profile's
        /// list.
        /// </summary>
        public void Init(QuestProfileBase profileBase)
        {
            this.questProfile = profileBase;
            for (int i = 0; i < profileBase.Model.Targets.Count; i++)
            {
                var target = profileBase.Model.Targets[i];
                QuestTarget questTarget;
                // Each action category maps to one target class. An unknown category throws
                // ArgumentOutOfRangeException, and no further targets are built.
                switch (target.Action)
                {
                    case PeldaTia.QuestActionCategories.KillMob:
                        questTarget = new KillMobQuestTarget(profileBase, i, target);
                        break;
                    case PeldaTia.QuestActionCategories.CollectItem:
                        questTarget = new CollectItemQuestTarget(profileBase, i, target);
                        break;
                    case PeldaTia.QuestActionCategories.BuyItem:
                        questTarget = new BuyItemQuestTarget(profileBase, i, target);
                        break;
                    case PeldaTia.QuestActionCategories.EquipItem:
                        questTarget = new EquipItemQuestTarget(profileBase, i, target);
                        break;
                    case PeldaTia.QuestActionCategories.UseItem:
                        questTarget = new UseItemQuestTarget(profileBase, i, target);
                        break;
                    case PeldaTia.QuestActionCategories.OpenArena:
                        questTarget = new OpenArenaQuestTarget(profileBase, i, target);
                        break;
                    case PeldaTia.QuestActionCategories.OpenProvince:
                        questTarget = new OpenProvinceQuestTarget(profileBase, i, target);
                        break;
                    case PeldaTia.QuestActionCategories.WinPvp:
                        questTarget = new WinPvpBattleQuestTarget(profileBase, i, target);
                        break;
                    case PeldaTia.QuestActionCategories.StatTraining:
                        questTarget = new StatTrainingQuestTarget(profileBase, i, target);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Subscribing before the target is added to the list is harmless, because no
                // target raises events from its constructor.
                questTarget.OnComplete += QuestTargetOnComplete;
                questTarget.OnChangeProgress += QuestTargetOnChangeProgress;
                questTargets.Add(questTarget);
            }
        }

        /// <summary>
        /// The event is forwarded with the quest attached, so listeners learn which quest the
        /// target belongs to.
        /// </summary>
        private void QuestTargetOnChangeProgress(QuestTarget questTarget)
        {
            this.OnChangeTargetProgress?.Invoke(this,questTarget);
        }

        private void QuestTargetOnComplete(QuestTarget questTarget)
        {
            // The target is broken first, so it stops listening to game events before any listener
            // reacts to its completion.
            questTarget.Break();
            this.OnCompleteTarget?.Invoke(this,questTarget);
            // With 3 targets, the first two completions find 1 and then 2 completed and do
            // nothing; the third finds 3 of 3. A quest with no targets never reaches this handler.
            if (this.questTargets.Where(x => x.Completed) .ToList().Count == this.questTargets.Count)
            {
                // A completed target takes no more progress, so this runs once.
                this.completed = true;
                this.OnComplete?.Invoke(this);
            }
        }
    }
}
