/*
 * Adds the news entry newsProfileId once the player has at least pvpWinsCount PvP victories and
 * avatar 0 is at or above level. The condition is checked at Start, after every battle and on
 * every level change. Handlers are attached in Awake and detached in OnDestroy.
 */
using PeldaTia;
using UnityEngine;

namespace PrilaVo.Framework.Systems.News.Activators
{
    public class RateUsNewsActivator : AbstractNewsActivator
    {
        [Tooltip("Кол-во боев в пвп для активации окна")]
        [SerializeField]
        private int pvpWinsCount;
        
        [Tooltip("Необходимый уровень для активации окнаа")]
        [SerializeField]
        private int level;

        private void Awake()
        {
            // Both events are static, so the handlers must be removed in OnDestroy or they would
            // keep firing on a destroyed component.
            PlayerDataManager.OnEndBattle += PlayerDataManagerOnEndBattle;
            PlayerDataManager.OnLevelChanged += PlayerDataManagerOnLevelChanged;
        }

        private void OnDestroy()
        {
            PlayerDataManager.OnEndBattle -= PlayerDataManagerOnEndBattle;
            PlayerDataManager.OnLevelChanged -= PlayerDataManagerOnLevelChanged;
        }
        
        private void Start()
        {
            // Covers a player who already met both thresholds before any event fires.
            if (PlayerDataManager.PlayerData.PvpVictories >= pvpWinsCount
                && PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel() >= level)
            {
                SingletonBlueprint<NewsSystem>.Instance.AddNews(newsProfileId);
            }
        }
        
        private void PlayerDataManagerOnEndBattle(BattleGenerator.BattleResult result)
        {
            if (PlayerDataManager.PlayerData.PvpVictories >= pvpWinsCount
                && PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel() >= level)
            {
                SingletonBlueprint<NewsSystem>.Instance.AddNews(newsProfileId);
            }
        }

        private void PlayerDataManagerOnLevelChanged(int prev, int next)
        {
            // Reads the new level from the event argument, e.g. next 5 with level 5 passes.
            if (next >= level && PlayerDataManager.PlayerData.PvpVictories >= pvpWinsCount)
            {
                SingletonBlueprint<NewsSystem>.Instance.AddNews(newsProfileId);
            }
        }
    }
}
