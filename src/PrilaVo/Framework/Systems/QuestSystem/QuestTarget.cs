/*
 * Base for quest targets: it keeps progress against a required count and raises progress and
 * completion events. Subclasses subscribe to game events in their constructors and unsubscribe in
 * their Break overrides.
 */
using System;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;


namespace PrilaVo.Framework.Systems.QuestSystem
{
    public abstract class QuestTarget
    {
        public event Action<QuestTarget> OnComplete;
        public event Action<QuestTarget> OnChangeProgress;
        
        private int id;
        protected QuestProfileBase questProfile;
        protected QuestTargetComponent target;
        protected int currentProgress;
        protected bool completed;

        public QuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target)
        {
            this.target = target;
            this.questProfile = questProfile;
            this.id = id;
        }

        public int Id => this.id;

        public QuestTargetComponent Target => this.target;

        /// <summary>
        /// The public setter changes progress without raising events or checking for completion.
        /// </summary>
        public int CurrentProgress
        {
            get => this.currentProgress;
            set => this.currentProgress = value;
        }

        public bool Completed => this.completed;

        /// <summary>
        /// Further progress is ignored once the target has completed. Progress is raised before the
        /// threshold check, so listeners see the final count first. For example, with a requirement
        /// of 5, progress 3 plus 4 reaches 7, keeps the overshoot, fires the progress event and
        /// then completes.
        /// </summary>
        public virtual void AddProgress(int count)
        {
            if (this.completed) return;
            this.currentProgress += count;
            this.OnChangeProgress?.Invoke(this);
            if (this.currentProgress >= this.target.QuestTargetProperty.Second)
            {
                this.Complete();
            }
        }

        /// <summary>
        /// There is no guard against completing twice; callers that skip AddProgress rely on Break
        /// to stop repeats.
        /// </summary>
        public virtual void Complete()
        {
            this.completed = true;
            this.OnComplete?.Invoke(this);
        }

        public virtual void Break()
        {
        }
    }
}
