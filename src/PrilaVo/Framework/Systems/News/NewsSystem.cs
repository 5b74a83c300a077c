/*
 * Queues news profiles and hands them to the news list when the screen is opened. AddNews and
 * AddAllNews fill one pending list and skip profiles already in it. ShowNewsScreen switches to the
 * news screen, loads the list with an array copy of the queue and then empties it, so each queued
 * profile is handed over once.
 */
using System.Collections.Generic;
using PrilaVo.Framework.Data.Profiles.News;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using RALTEVIK.UI;
using UnityEngine;

namespace PrilaVo.Framework.Systems.News
{
    /// <summary>
    /// Collects the news to show and opens the news screen with them; the list still applies its own
    /// filters (language, seen, time, level, visibility).
    /// </summary>
    public class NewsSystem : SingletonBlueprint<NewsSystem>
    {
        [SerializeField]
        private NewsList newsList;

        private readonly List<NewsProfile> pending = new List<NewsProfile>();

        public void AddNews(int profileId)
        {
            var profile = EntityProfilesDb.GetProfile(profileId) as NewsProfile;
            // An id whose profile is missing or is not a NewsProfile is dropped without notice.
            if (profile != null && !pending.Contains(profile))
                pending.Add(profile);
        }

        public void AddAllNews()
        {
            foreach (var profile in EntityProfilesDb.GetProfiles<NewsProfile>())
            {
                if (!pending.Contains(profile))
                    pending.Add(profile);
            }
        }

        public void ShowNewsScreen()
        {
            if (pending.Count == 0)
                return;

            GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.news);
            if (newsList != null)
                newsList.Load(pending.ToArray());
            // The queue is cleared whether or not newsList was assigned.
            pending.Clear();
        }
    }
}
