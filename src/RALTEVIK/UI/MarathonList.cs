/*
 * Rebuilds the list of marathon days each time the object is enabled. Existing elements are
 * destroyed, then one MarathonElement is created per reward entry of the configured marathon
 * profile.
 */
using PrilaVo.Framework.Data.Profiles.Marathons;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace RALTEVIK.UI
{
    public class MarathonList : MonoBehaviour
    {
        [SerializeField]
        private int marathonProfileId;

        [SerializeField]
        private MarathonElement elementPrefab;

        [SerializeField]
        private RectTransform container;


        private void OnEnable()
        {
            Load();
        }

        public void Load()
        {
            // Collected before instantiating, so only old elements are removed; Destroy is
            // deferred to the end of the frame.
            var previousElements = container.GetComponentsInChildren<MarathonElement>();
            foreach (var element in previousElements)
            {
                Destroy(element.gameObject);
            }
            var profile = EntityProfilesDb.GetProfile(marathonProfileId) as MarathonProfile;
            // An unknown id, or a profile that is not a marathon, leaves the list empty.
            if (profile != null)
            {
                for (int i = 0; i < profile.Model.Rewards.Count; i++)
                {
                    var instance = Instantiate(elementPrefab, container);
                    instance.gameObject.SetActive(true);
                    instance.Init(profile, i);
                }
                int startMarathonDay = PlayerDataManager.GetMarathonProgress(profile);
            }
        }

    }
}
