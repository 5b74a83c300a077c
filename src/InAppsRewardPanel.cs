/*
 * Shows a list of rewards as a popup panel. Load reveals the panel, clears old entries, creates
 * one widget per reward under container and then starts fusion animations for some of them. Start
 * hides the panel on its first enabled frame, and ClosePanel hides it again. Equipment rewards
 * whose avatar inventory slot reports a Second value above 1 are queued, and FusionAnimation plays
 * their animations strictly one after another.
 */
using System.Collections;
using System.Collections.Generic;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

public class InAppsRewardPanel : MonoBehaviour
{
    [SerializeField] private RALTEVIK.UI.InfoSlotWidget prefubRewardElement;
    [SerializeField] private GameObject container;

    private void Start()
    {
        gameObject.SetActive(false);
    }
    public void Load(List<Reward> rewards)
    {
        gameObject.SetActive(true);
        // Clears widgets left from a previous Load; GetComponentsInChildren also searches this
        // object itself, not just its children.
        foreach (var i in GetComponentsInChildren<RALTEVIK.UI.InfoSlotWidget>())
        {
            Destroy(i.gameObject);
        }

        var elementsToAnimate = new List<RALTEVIK.UI.InfoSlotWidget>();

        // A null list leaves the panel shown but empty, with nothing to animate.
        if (rewards != null)
        {
            foreach (var reward in rewards)
            {
                var element = Instantiate(prefubRewardElement, container.transform)
                    .GetComponent<RALTEVIK.UI.InfoSlotWidget>();
                element.Init(reward);
                element.gameObject.SetActive(true);

                var profile = EntityProfilesDb.GetProfile(reward.EntityId);
                if (profile is EquipmentProfileBase)
                {
                    var p = profile as EquipmentProfileBase;
                    var itemSlot = PlayerDataManager.GetPlayerAvatar().GetInventorySlot(p);

                    // Only equipment rewards are checked. For example, a slot Second of 3 queues
                    // the widget, while 1 or 0 does not, and non-equipment profiles are never
                    // queued.
                    if (itemSlot.Second > 1)
                    {
                        elementsToAnimate.Add(element);
                    }
                }
            }

            if (elementsToAnimate.Count > 0)
                StartCoroutine(FusionAnimation(elementsToAnimate));
        }
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    private IEnumerator FusionAnimation(List<RALTEVIK.UI.InfoSlotWidget> elementsToAnimate)
    {
        for (int i = 0; i < elementsToAnimate.Count; i++)
        {
            // Waiting on each nested coroutine means a widget's animation starts only after the
            // previous one has finished.
            yield return StartCoroutine(elementsToAnimate[i].FusionAnimation());
        }

        yield return null;
    }
}
