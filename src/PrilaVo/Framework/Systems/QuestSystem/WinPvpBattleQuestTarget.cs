/*
 * Adds one unit of progress for each won battle in a PvP arena. It listens to
 * PlayerDataManager.OnEndBattle until Break.
 */
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.WorldMap;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class WinPvpBattleQuestTarget:QuestTarget
    {
        public WinPvpBattleQuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target) : base(questProfile, id, target)
        {
            PlayerDataManager.OnEndBattle+=PlayerDataManagerOnEndBattle;
        }

        private void PlayerDataManagerOnEndBattle(BattleGenerator.BattleResult result)
        {
            // Only the battle outcome and the arena mode are checked. Unlike KillMobQuestTarget,
            // the quest's own category plays no part here.
            if (result.resultType != BattleGenerator.BattleResultType.Win)
                return;
            var arenaModeData=PlayerDataManager.GetCurrentArenaMode(result.arenaProfile);
            if (arenaModeData.Mode != PeldaTia.ArenaMode.PvP) return;
            AddProgress(1);
        }

        public override void Break()
        {
            base.Break();
            PlayerDataManager.OnEndBattle -= PlayerDataManagerOnEndBattle;
        }
    }
}
