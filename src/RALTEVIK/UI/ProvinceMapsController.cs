/*
 * Pages through the province maps with arrows and one dot per map. On enable every map is
 * initialised, then the page shown is chosen from arena reachability and active quests, and unlock
 * effects play for that page only. SwitchMap keeps one map active, the matching dot opaque and
 * each arrow visible only when a neighbour exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties;

namespace RALTEVIK.UI
{
    public class ProvinceMapsController : MonoBehaviour
    {
        ProvinceMap[] maps;

        int currentMap;

        [SerializeField]
        private Image dotPrefab;

        [SerializeField]
        private RectTransform dotsContainer;

        [SerializeField]
        private Button leftArrow;

        [SerializeField]
        private Button rightArrow;

        List<Image> dots = new List<Image>();

        private void Awake()
        {
            // Inactive maps are included, since SwitchMap deactivates all but one.
            maps = GetComponentsInChildren<ProvinceMap>(true);
            foreach (var map in maps)
            {
                var dot = Instantiate(dotPrefab, dotsContainer);
                dot.gameObject.SetActive(true);
                dots.Add(dot);
            }

            leftArrow.onClick.AddListener(PrevMap);
            rightArrow.onClick.AddListener(NextMap);
        }

        void OnEnable()
        {
            foreach (var map in maps)
            {
                map.Init();
            }

            // Picks the starting page: scanning maps from last to first, lastMap becomes the
            // highest map with a reachable arena holding an incomplete quest, while firstMap ends
            // as the lowest map with any reachable arena, or 0. With reachable arenas on maps 0
            // and 2 and a quest in map 2, map 2 is shown; with no quests, map 0.
            var quests = PlayerDataManager.ActiveQuests;

            bool expMapExist = false;
            var lastMap = -1;
            var firstMap = 0;
            for (int i = maps.Length - 1; i >= 0; i--)
            {
                for (int j = 0; j < maps[i].ArenaButtons.Length; j++)
                {
                    var arena = maps[i].ArenaButtons[j].Arena;

                    // Once a quest map is found, the remaining arenas and maps are skipped.
                    if (lastMap > -1)
                        break;

                    var arenaStatus = PlayerDataManager.GetArenaStatus(arena.Id);
                    var inRange = arena.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel());
                    if (arenaStatus != ArenaStatus.Locked && inRange == true)
                    {
                        firstMap = i;
                        foreach (var quest in quests)
                        {
                            if(quest.Completed == false && quest.QuestProfile.HasQuestInArena(arena))
                            {
                                if (i > lastMap)
                                    lastMap = i;
                                break;
                            }
                        }
                    }
                }

                if (lastMap > -1)
                    break;
            }

            if (lastMap > -1)
            {
                SwitchMap(lastMap);
            }
            else
            {
                SwitchMap(firstMap);
            }

            PlayUnlockEffect();
        }
        
        private void PlayUnlockEffect()
        {
            //PlayUnlockEffect for each arena one by one
            maps[currentMap].PlayUnlockEffect();
        }

        public void SwitchMap(int index)
        {
            foreach (var map in maps)
            {
                map.gameObject.SetActive(false);
            }

            for (int i = 0; i < dots.Count; i++)
            {
                // Only alpha changes: 1 for the selected dot, 0.5 for the rest.
                dots[i].color = index == i ? new Color(dots[i].color.r, dots[i].color.g, dots[i].color.b, 1) : new Color(dots[i].color.r, dots[i].color.g, dots[i].color.b, 0.5f);
            }

            currentMap = index;
            maps[currentMap].gameObject.SetActive(true);

            // Arrows hide at the ends, and NextMap and PrevMap also keep the index in bounds.
            rightArrow.gameObject.SetActive(currentMap < maps.Length - 1);
            leftArrow.gameObject.SetActive(currentMap > 0);
        }

        public void NextMap()
        {
            if (currentMap < maps.Length - 1)
                SwitchMap(currentMap + 1);
        }

        public void PrevMap()
        {
            if (currentMap>0)
                SwitchMap(currentMap - 1);
        }
    }
}
