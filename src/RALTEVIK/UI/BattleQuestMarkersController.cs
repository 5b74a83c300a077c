/*
 * Places quest markers over characters as they are created in battle. For each new character it
 * walks the player's unfinished quests in category order, keeps those whose PvP category fits the
 * current arena mode, and checks whether any quest target matches the character. A match creates a
 * marker from markerPrefab, or re-initializes the one already stored for that character, with the
 * quest type's combat sprite. The dictionary of markers is cleared on every scene load.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class BattleQuestMarkersController : MonoBehaviour
    {

        [SerializeField] private BattleUnitMarker markerPrefab;

        /// <summary>
        /// One marker per character; later matching quests reuse the stored marker, so the last
        /// match in category order sets its sprite.
        /// </summary>
        private Dictionary<DZ_RPG_Engine.HumanCharacter, BattleUnitMarker> markers = new Dictionary<DZ_RPG_Engine.HumanCharacter, BattleUnitMarker>();

        void OnEnable()
        {
            AdapterRPGtoTPC.HumanAdapter.OnHumanCreated += OnInteractiveObjectCreated;
            // These subscriptions are paired with the removals in OnDisable, so a disabled
            // controller receives no callbacks.
            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
        }

        private void SceneManagerOnSceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            // Forgets the markers of the previous scene so that new characters get new markers.
            markers.Clear();
        }

        void OnDisable()
        {
            AdapterRPGtoTPC.HumanAdapter.OnHumanCreated -= OnInteractiveObjectCreated;
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        }

        void OnInteractiveObjectCreated(DZ_RPG_Engine.HumanCharacter humanCharacter)
        {
            var transform = AdapterRPGtoTPC.RPGGOTransformsManager.GetTransform(humanCharacter);
            if (humanCharacter != null)
            {
                var quests = PlayerDataManager.ActiveQuests.Where(x => !x.Completed).OrderBy(x => x.QuestProfile.Model.Category);
                foreach (var quest in quests)
                {
                    var questProfile = quest.QuestProfile;
                    var currentArenaMode = PlayerDataManager.GetCurrentArenaMode(BattleGenerator.StaticBattleGenerator.CurrentArena);
                    // PvP arenas keep only PvP quests; other arenas keep only non-PvP quests.
                    if (currentArenaMode.Mode == ArenaMode.PvP && questProfile.Model.Category != QuestCategories.PvP)
                    {
                        continue;
                    }
                    if (currentArenaMode.Mode != ArenaMode.PvP && questProfile.Model.Category == QuestCategories.PvP)
                    {
                        continue;
                    }
                    // Quests without a type profile are skipped, since the marker needs its
                    // sprite.
                    var type = questProfile.GetQuestTypeProfile();
                    if (type == null) continue;
                    var sprite = type.GetSprite(SpriteUsageTypes.CombatUI);

                    var status = false;

                    // The Any category matches every character; Concrete matches when the target
                    // id equals the character's unit profile id.
                    foreach (var target in questProfile.Model.Targets)
                    {
                        switch (target.TargetCategory)
                        {

                            case QuestTargetCategories.Any:
                                status = true;
                                break;
                            case QuestTargetCategories.Concrete:
                                if (target.QuestTargetProperty.First == humanCharacter.UnitProfile.Id)
                                {
                                    status = true;
                                }
                                break;

                        }
                    }

                    if (status)
                    {
                        if (!markers.ContainsKey(humanCharacter))
                        {
                            var m = Instantiate(markerPrefab);
                            m.Init(sprite, transform);
                            markers.Add(humanCharacter, m);
                        }
                        else
                        {
                            markers[humanCharacter].Init(sprite, transform);
                        }
                    }
                }

            }
        }
    }
}
