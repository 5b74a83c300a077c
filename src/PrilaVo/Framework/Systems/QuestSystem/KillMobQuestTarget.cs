/*
 * Counts killed mobs toward a quest target from battle results. It listens to
 * PlayerDataManager.OnEndBattle until Break.
 */
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.WorldMap;

namespace PrilaVo.Framework.Systems.QuestSystem
{
    public class KillMobQuestTarget:QuestTarget
    {
        public KillMobQuestTarget(QuestProfileBase questProfile, int id, QuestTargetComponent target) : base(questProfile, id, target)
        {
            PlayerDataManager.OnEndBattle+=PlayerDataManagerOnEndBattle;
        }

        private void PlayerDataManagerOnEndBattle(BattleGenerator.BattleResult result)
        {
            // The mode check uses the finished battle's arena. It applies to every result:
            // PvP-category quests need a PvP arena, and other quests need a non-PvP one.
            var arenaModeData=PlayerDataManager.GetCurrentArenaMode(result.arenaProfile);
            if (arenaModeData.Mode == PeldaTia.ArenaMode.PvP && questProfile.Model.Category != PeldaTia.QuestCategories.PvP) return;
            if (arenaModeData.Mode != PeldaTia.ArenaMode.PvP && questProfile.Model.Category == PeldaTia.QuestCategories.PvP) return;

            // Kills from lost battles add nothing.
            if (result.resultType == BattleGenerator.BattleResultType.Win)
            {
                // Each killed mob adds 1; once the target completes, AddProgress ignores the rest.
                foreach (var mobProfile in result.killedMobs)
                {
                    this.OnKillMob(mobProfile);
                }
            }
        }

        /// <summary>
        /// Public, so kills can also be reported one at a time outside a battle result. With
        /// category Any, every mob adds 1; otherwise only mobs whose id matches the target
        /// property's First value count.
        /// </summary>
        public void OnKillMob(MobProfileBase profile)
        {
            if (this.target.TargetCategory == PeldaTia.QuestTargetCategories.Any)
            {
                AddProgress(1);
            }
            else if (this.target.QuestTargetProperty.First == profile.Id)
            {
                AddProgress(1);
            }
        }

        public override void Break()
        {
            base.Break();
            PlayerDataManager.OnEndBattle -= PlayerDataManagerOnEndBattle;
        }
    }
}
