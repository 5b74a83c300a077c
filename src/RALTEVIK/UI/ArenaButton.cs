/*
 * Drives one arena entry on a province map. Init binds an arena profile and tints its image gray
 * when the arena is locked or outside the player's level range. A click either raises a
 * notification explaining why entry is refused or, from the province screen, sets
 * StaticBattleGenerator.CurrentArena, opens the arena screen and records the arena in
 * PlayerData.NewArenas. Level changes re-run Init while the button is enabled.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties;
using com.ootii.Messages;
using UnityEngine.EventSystems;
using PrilaVo.Framework.Data.Profiles.Notifications;
using PrilaVo.Framework.Systems;
using BattleGenerator;
using PrilaVo.Framework.Systems.Notifies;

namespace RALTEVIK.UI
{
    public class ArenaButton : MonoBehaviour, IPointerClickHandler
    {
        public ArenaProfileBase Arena => arena;
        private ArenaProfileBase arena;

        [SerializeField]
        RectTransform questMarkersContainer;
        [SerializeField]
        ArenaQuestMarker questMarkerPrefab;

        [SerializeField]
        private int levelRangeNotifyId;

        [SerializeField]
        private int lockNotifyId;

        /// <summary>
        /// Level updates reach only enabled buttons; the extra removal in OnDestroy is harmless,
        /// since removing an absent delegate from a C# event does nothing.
        /// </summary>
        void OnEnable()
        {
            PlayerDataManager.OnLevelChanged += PlayerDataManagerOnLevelChanged;
        }

        void OnDisable()
        {
            PlayerDataManager.OnLevelChanged -= PlayerDataManagerOnLevelChanged;
        }

        void OnDestroy()
        {
            PlayerDataManager.OnLevelChanged -= PlayerDataManagerOnLevelChanged;
        }

        public void Init(ArenaProfileBase arena)
        {
            this.arena = arena;
            // Index 1 picks the second Image in this object's hierarchy, so the button prefab must
            // hold at least two; the first one is left untouched.
            GetComponentsInChildren<Image>()[1].sprite = arena.GetSprite(SpriteUsageTypes.StoreUI);
            GetComponentsInChildren<Image>()[1].color = PlayerDataManager.GetArenaStatus(arena.Id) == ArenaStatus.Locked || !(arena.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel())) ? Color.gray : Color.white;
            // Markers are wiped on every Init, including the re-run after a level change.
            ClearMarkers();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            HandleClick();
        }

        private void HandleClick()
        {
            if (arena == null)
                return;

            var inRange = arena.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel());
            if (!inRange)
            {
                // Out of range: "$0$" in the notification text is filled with the arena's
                // Levels.First value, and the message is dispatched under the profile's trigger
                // key.
                var notify = EntityProfilesDb.GetProfile(levelRangeNotifyId) as NotifyProfile;
                var notifyparms = new NotifyCustomData();
                notifyparms.Data = new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"$0$",arena.EntityWithLevel.Levels.First.ToString()}
                };
                MessageDispatcher.SendMessageData(notify.Model.TriggerKey, notifyparms);
                return;
            }

            if (inRange && PlayerDataManager.GetArenaStatus(arena.Id) == ArenaStatus.Locked)
            {
                var notify = EntityProfilesDb.GetProfile(lockNotifyId) as NotifyProfile;
                // A locked arena names its preceding arena in the message; with no previous arena
                // no notification is sent, but the click is still consumed.
                var prevArena = PlayerDataManager.GetPreviousArena(arena.Id);
                if (prevArena != null)
                {
                    var notifyparms = new NotifyCustomData();
                    notifyparms.Data = new System.Collections.Generic.Dictionary<string, object>()
                    {
                        {"$0$",prevArena.GetLocalizedName()}
                    };
                    MessageDispatcher.SendMessageData(notify.Model.TriggerKey, notifyparms);
                }
                return;
            }

            // Entry only happens from the province screen; on any other screen a click that passed
            // the checks above does nothing.
            if (GameManager.Instance.UIControl.CurrentScreen.ScreenType != UIController.ScreenTypes.province)
                return;

            StaticBattleGenerator.CurrentArena = arena;
            if (GameManager.Instance.UIControl.CurrentScreen.ScreenType != UIController.ScreenTypes.arena)
                GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.arena);

            // NewArenas records arenas the player has entered; ProvinceMap.PlayUnlockEffect skips
            // arenas listed here, so the unlock effect stops after the first visit. Saving only on
            // first insertion avoids a write per click.
            if (!PlayerDataManager.PlayerData.NewArenas.Contains(arena.Id))
            {
                PlayerDataManager.PlayerData.NewArenas.Add(arena.Id);
                PlayerDataManager.Save();
            }
        }

        private void PlayerDataManagerOnLevelChanged(int arg1, int arg2)
        {
            Init(arena);
        }

        public void ClearMarkers()
        {
            var markers = questMarkersContainer.GetComponentsInChildren<ArenaQuestMarker>();
            foreach (var marker in markers)
            {
                Destroy(marker.gameObject);
            }
        }

        /// <summary>
        /// Clears old markers and spawns one activated prefab clone; Destroy is deferred to the end
        /// of the frame, so the old markers linger briefly beside the new one.
        /// </summary>
        public void SetQuestMarker(QuestProfileBase questProfileBase)
        {
            var markers = questMarkersContainer.GetComponentsInChildren<ArenaQuestMarker>();
            foreach (var marker in markers)
            {
                Destroy(marker.gameObject);
            }

            var spawnedMarker = Instantiate(questMarkerPrefab, questMarkersContainer);
            spawnedMarker.gameObject.SetActive(true);

            spawnedMarker.Init(questProfileBase);
        }
    }
}
