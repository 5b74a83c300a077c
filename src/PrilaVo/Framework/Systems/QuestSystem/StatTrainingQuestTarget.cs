/*
 * Adds one unit of progress for every ended training session, whatever the session's outcome.
 */
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class StatTrainingQuestTarget : QuestTarget
    {
        public StatTrainingQuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target) : base(questProfile, id, target)
        {
            PlayerDataManager.OnEndTraining += PlayerDataManagerOnEndTraining;
        }

        /// <summary>
        /// The boolean argument is ignored, so every training end counts.
        /// </summary>
        private void PlayerDataManagerOnEndTraining(bool obj)
        {
            AddProgress(1);
        }

        public override void Break()
        {
            base.Break();
            PlayerDataManager.OnEndTraining -= PlayerDataManagerOnEndTraining;
        }
    }
}
