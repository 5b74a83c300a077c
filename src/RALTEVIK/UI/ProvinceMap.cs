/*
 * Sets up one province page. Init resolves the province by its position in order, binds its cities
 * to child ArenaButtons, draws the path through MapPathDrawer and schedules quest markers 0.1
 * seconds later. InitMarkers gives each incomplete active quest to a single reachable arena,
 * scanning buttons from last to first, and PlayUnlockEffect highlights reachable arenas not yet
 * entered. ProvinceMapsController calls Init on every map before choosing which to show.
 */
using System.Linq;
using UnityEngine;
using PrilaVo.Framework.Systems;
using PrilaVo.Framework.Data.Profiles.Notifications;
using PeldaTia;
using PeldaTia.Framework.Data;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Profiles.WorldMap;

namespace RALTEVIK.UI
{
    public class ProvinceMap : MonoBehaviour
    {
        /// <summary>
        /// Filled by Init in child order; null until then.
        /// </summary>
        public ArenaButton[] ArenaButtons=> arenaButtons;
        private ArenaButton[] arenaButtons;

        [SerializeField]
        private int provinceIndex;

        [SerializeField]
        private int startArenaIndex;

        [SerializeField]
        private Sprite _lockedSprite;

        [SerializeField]
        private int unlockNotifId;

        [SerializeField]
        private MapPathDrawer pathDrawer;

        private ProvinceProfileBase profile;

        public void Init()
        {
            // Profiles are sorted by Model.Order and provinceIndex indexes that order, so it must
            // be below the province count.
            profile = EntityProfilesDb.GetProfiles<ProvinceProfileBase>().OrderBy(x => x.Model.Order).ToArray()[provinceIndex];

            arenaButtons = GetComponentsInChildren<ArenaButton>();

            var arenaProfiles = profile.GetArenas();

            // If startArenaIndex is past the city list, nothing is bound and no markers or path
            // are set up.
            if (startArenaIndex >= profile.Model.Cities.Count)
                return;

            //First arena must be unlocked in the first map
            if (provinceIndex == 0 && PlayerDataManager.GetArenaStatus(profile.Model.Cities[0]) == ArenaStatus.Locked)
            {
                PlayerDataManager.SetArenaStatus(profile.Model.Cities[0], ArenaStatus.Unlocked);
            }

            // Cities from startArenaIndex onward fill buttons in order until buttons run out; with
            // startArenaIndex 3, five buttons and ten cities, cities 3 to 7 go to buttons 0 to 4.
            for (int i = startArenaIndex; i < profile.Model.Cities.Count; i++)
            {
                var cityProfile = EntityProfilesDb.GetProfile(profile.Model.Cities[i]) as ArenaProfileBase;

                if (i - startArenaIndex < arenaButtons.Length)
                {
                    arenaButtons[i - startArenaIndex].Init(cityProfile);
                }
                else
                {
                    break;
                }
            }

            Invoke("InitMarkers", 0.1f);

            DrawPath();
        }

        void InitMarkers()
        {
            var quests = new System.Collections.Generic.List<PrilaVo.Framework.Systems.QuestSystem.Quest>();
            quests.AddRange(PlayerDataManager.ActiveQuests);

            // Reverse order means a quest matching several arenas marks the last button that
            // qualifies.
            var reversedButtons = arenaButtons.Reverse().ToList();

            foreach (var button in reversedButtons)
            {
                if (quests.Count == 0)
                    break;

                var arenaStatus = PlayerDataManager.GetArenaStatus(button.Arena.Id);
                var inRange = button.Arena.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel());
                // Locked or out-of-range arenas get no marker and claim no quests.
                if (arenaStatus == ArenaStatus.Locked || inRange == false)
                {
                    continue;
                }

                var arenaQuests = new System.Collections.Generic.List<QuestProfileBase>();

                for (int i = 0; i < quests.Count; i++)
                {
                    var quest = quests[i];
                    if (quest.Completed == false && quest.QuestProfile.HasQuestInArena(button.Arena))
                    {
                        arenaQuests.Add(quest.QuestProfile);
                        // Removing claimed quests from the pool keeps each quest on one button;
                        // i-- offsets the shift after removal.
                        quests.Remove(quest);
                        i--;
                    }
                }

                if (arenaQuests.Count > 0)
                {
                    // The lowest Model.Category wins the single marker slot.
                    arenaQuests = arenaQuests.OrderBy(x => x.Model.Category).ToList();
                    //show category which should be done right now
                    button.SetQuestMarker(arenaQuests[0]);
                }
            }
        }

        public void PlayUnlockEffect()
        {
            foreach (var arenaButton in arenaButtons)
            {
                PlayUnlockEffect(arenaButton);
            }
        }

        public void PlayUnlockEffect(ArenaButton arenaButton)
        {
            var arena = arenaButton.Arena;
            var inRange = arena.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel());

            gameObject.SetActive(true);
            // Plays only for arenas that are Unlocked, in level range and absent from NewArenas,
            // which ArenaButton fills on entry; the map is activated first so its particle
            // controller can be found among active children.
            if (PlayerDataManager.GetArenaStatus(arena.Id) == ArenaStatus.Unlocked && inRange && !PlayerDataManager.PlayerData.NewArenas.Contains(arena.Id))
            {
                var uiParticleController = GetComponentInChildren<UiParticleController>();
                if (uiParticleController)
                {
                    uiParticleController.Emit(arenaButton.GetComponent<RectTransform>().localPosition);
                }

                var notify = EntityProfilesDb.GetProfile(unlockNotifId) as NotifyProfile;
                var parms = new PrilaVo.Framework.Systems.Notifies.NotifyCustomData();
                parms.Data = new System.Collections.Generic.Dictionary<string, object>()
                {
                    {"$0$",arena.GetLocalizedName()}
                };
                com.ootii.Messages.MessageDispatcher.SendMessageData(notify.Model.TriggerKey, parms);
            }
        }

        void DrawPath()
        {
            // Path points follow the button order from GetComponentsInChildren.
            pathDrawer.Init(arenaButtons.Select(x => x.GetComponent<RectTransform>()).ToArray());
        }
    }
}
