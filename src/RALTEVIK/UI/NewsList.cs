/*
 * Fills a container with news cards, removing the previous ones first. One overload loads every
 * NewsProfile ordered by type; the other takes a caller-supplied array in its given order. Both
 * pass each profile through the same filters: system language, seen status for non-permanent news,
 * server time window, avatar 0's level range, and list visibility. Each created card reports its
 * closing back here, so that closing the last card returns to the previous screen.
 */
using System.Linq;
using PrilaVo.Framework.Data.Profiles.News;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace RALTEVIK.UI
{
    public class NewsList : MonoBehaviour
    {
        [SerializeField]
        private RectTransform container;
        [SerializeField]
        private NewsElement elementPrefab;

        private void OnEnable()
        {
            Load();
        }

        public void Load()
        {
            // Gathered before any new cards are made, so only old cards are destroyed; Destroy
            // takes effect at the end of the frame.
            var previousElements = container.GetComponentsInChildren<NewsElement>();
            foreach (var element in previousElements)
            {
                Destroy(element.gameObject);
            }

            // OrderBy is stable, so profiles sharing a type keep the order returned by the
            // database.
            var profiles = EntityProfilesDb.GetProfiles<NewsProfile>().OrderBy(x => x.Model.Type);
            foreach (var profile in profiles)
            {
                TryCreateNewsElement(profile);
            }
        }

        /// <summary>
        /// Applies no sorting; the caller's array order is kept, and filters still apply.
        /// </summary>
        public void Load(NewsProfile[] profiles)
        {
            var previousElements = container.GetComponentsInChildren<NewsElement>();
            foreach (var element in previousElements)
            {
                Destroy(element.gameObject);
            }

            foreach (var profile in profiles)
            {
                TryCreateNewsElement(profile);
            }
        }

        private void TryCreateNewsElement(NewsProfile newsProfile)
        {
            
            if (!newsProfile.Model.TargetLanguages.Contains(Application.systemLanguage))
            {
                return;
            }
            // Permanent news ignores the seen status and shows again even after its link was
            // opened.
            if (!newsProfile.Model.Permanent)
            {
                if (PlayerDataManager.GetNewsStatus(newsProfile.Id))
                {
                    return;
                }
            }

            // The time window is checked against the server time from PlayFabLogin.
            if (!newsProfile.CheckTime(PlayFabLogin.ServerDateTime))
            {
                return;
            }

            if (!newsProfile.InLevelRange(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel()))
            {
                return;
            }

            if (!newsProfile.Model.VisibleInNewsList)
            {
                return;
            }

            var instance = Instantiate(elementPrefab, container);
            instance.gameObject.SetActive(true);
            instance.Init(newsProfile);
            // Lets the list leave the screen when the last card closes.
            instance.OnClose += Element_OnClose;
        }

        /// <summary>
        /// Closing the last card leaves the news screen; the closing card is still in the container.
        /// </summary>
        private void Element_OnClose()
        {
            if (container.GetComponentsInChildren<NewsElement>().Length <= 1)
            {
                GameManager.Instance.UIControl.ToPreviousScreen();
            }
        }
    }
}
