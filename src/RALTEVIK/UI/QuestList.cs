/*
 * Builds a scrolling list of QuestElements from quest profiles whose category is set in
 * targetCategories. Each enable restarts LoadQuests, which hides the container, destroys old
 * elements and instantiates one element per frame. It then shows the container and can scroll to
 * the last unlocked quest. A loader-screen job stays registered while the list builds and is
 * removed at the end or on disable.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BattleGenerator;
using PrilaVo.Framework.Common.Attributes;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Quests;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class QuestList : MonoBehaviour
    {
        [SerializeField] private QuestElement questElementPrefab;
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private RectTransform container;
        [SerializeField] private bool showOnlyActiveQuests;
        [SerializeField] private bool showOnlyCurrentArenaQuests;
        [SerializeField] private bool autoScrollToCurrent;

        [EnumFlag("Target Categories")] public QuestCategories targetCategories;

        private LoaderJob loaderJob;

        private void OnEnable()
        {
            Init();
        }

        private void OnDisable()
        {
            LoaderScreenController.RemoveJob(loaderJob);
            loaderJob = null;
        }

        public void Init()
        {
            StartCoroutine(LoadQuests());
        }

        private IEnumerator LoadQuests()
        {
            // The container stays hidden while elements are added and is shown only once all of
            // them are built.
            container.gameObject.SetActive(false);
            var elements = container.GetComponentsInChildren<QuestElement>();
            foreach (var element in elements)
            {
                Destroy(element.gameObject);
            }

            List<QuestProfileBase> quests = new List<QuestProfileBase>();

            // Quests are grouped by category and each group is sorted by its first level, so
            // ordering holds within a category, not across categories.
            var questsGroups = EntityProfilesDb.GetProfiles<QuestProfileBase>()
                .Where(x => targetCategories.HasFlag(x.Model.Category))
                .GroupBy(x => x.Model.Category);
            foreach (var group in questsGroups)
            {
               quests.AddRange(group.OrderBy(x => x.EntityWithLevel.Levels.First));
            }

            var currentQuestIndex = 0;
            var progress = 0f;

            // The loader job is created only when none is pending and there is at least one quest.
            if (loaderJob == null && quests.Count > 0)
            {
                loaderJob = new LoaderJob(true, "Loading Quests List...", 10f, "Error@UIText");
                LoaderScreenController.AddJob(loaderJob);
            }

            for (int i = 0; i < quests.Count; i++)
            {
                var quest = quests[i];
                if (!targetCategories.HasFlag(quest.Model.Category))
                    continue;
                
                var questStatus = PlayerDataManager.GetQuestStatus(quest.Id);
                
                if (showOnlyActiveQuests && questStatus != QuestStatus.Active)
                {
                    continue;
                }

                if (showOnlyCurrentArenaQuests && !quest.HasQuestInArena(StaticBattleGenerator.CurrentArena))
                    continue;

                // currentQuestIndex keeps the index, in the full sorted list, of the last shown
                // quest that is not locked.
                if (questStatus != QuestStatus.Locked)
                {
                    currentQuestIndex = i;
                }

                QuestElement element = Instantiate(questElementPrefab, container);
                element.gameObject.SetActive(true);
                element.Init(quest);

                // With 10 quests and the last unlocked one at index 4, this gives 0.4, which is
                // used later as the horizontal scroll position.
                progress = 1f * currentQuestIndex / quests.Count;
                // Yielding on each iteration builds one element per frame.
                yield return new WaitForEndOfFrame();
            }

            container.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            
            if (autoScrollToCurrent)
            {
                scrollRect.horizontalNormalizedPosition = progress;
            }

            LoaderScreenController.RemoveJob(loaderJob);
            loaderJob = null;

            yield return null;
        }
    }
}
