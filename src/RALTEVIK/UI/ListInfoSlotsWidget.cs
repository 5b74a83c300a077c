/*
 * Shows a list of reward slots under this object, reached through a static instance so callers
 * need no reference to the component. ShowReward forwards to the first widget that ran Awake, and
 * acts only for the ShowRewardFusion list type. Init rebuilds the child slots for the given
 * rewards. It then plays a fusion animation, one slot at a time, on each equipment reward whose
 * player inventory slot has a second value above 1.
 */
using RALTEVIK;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RALTEVIK.UI
{
    public class ListInfoSlotsWidget : MonoBehaviour
    {
        /// <summary>
        /// Set by CreateInstance, which Awake calls; ShowReward dereferences it.
        /// </summary>
        public static ListInfoSlotsWidget instance;

        [SerializeField] private InfoSlotWidget prefabInfoSlotWidget;
        [SerializeField] private ListInfoTypes ListInfoTypes;
        [SerializeField] private Transform panel;

        public static void ShowReward(List<Reward> rewards,ListInfoTypes listInfoTypes)
        {
            // Throws if no widget has run Awake yet, because instance is still null.
            instance.ShowRewardInternal(rewards,listInfoTypes);
        }

        private void ShowRewardInternal(List<Reward> rewards, ListInfoTypes listInfoTypes)
        {
            if (listInfoTypes == ListInfoTypes.ShowRewardFusion)
            {
                Init(rewards);
                // Slots are built under this object's transform, while panel is the object
                // switched on afterwards.
                panel.gameObject.SetActive(true);
            }
        }

        private void Awake()
        {
            CreateInstance();
        }

        public void CreateInstance()
        {
            // Only the first widget to wake registers itself; later widgets keep running, but
            // ShowReward never reaches them.
            if (instance == null)
            {
                instance = this;
            }
        }

        public void Init(List<Reward> rewards)
        {
            // Existing slots are destroyed before new ones are created, so a null reward list
            // leaves the widget with no slots. Unity's Destroy takes effect at the end of the
            // frame.
            var infoSlots = GetComponentsInChildren<InfoSlotWidget>();
            foreach (var infoSlot in infoSlots)
            {
                Destroy(infoSlot.gameObject);
            }

            var elementsToAnimate = new List<InfoSlotWidget>();

            if (rewards != null)
            {
                foreach (var reward in rewards)
                {
                    var element = Instantiate(prefabInfoSlotWidget, transform).GetComponent<InfoSlotWidget>();
                    element.Init(reward);
                    var profile = EntityProfilesDb.GetProfile(reward.EntityId);
                    var equipmentProfile = profile as EquipmentProfileBase;

                    if (equipmentProfile != null)
                    {
                        // Always checks avatar 0, and only equipment profiles are checked, so
                        // other reward types are never animated.
                        var inventorySlot = PlayerDataManager.GetPlayerAvatar(0).GetInventorySlot(equipmentProfile);

                        if (inventorySlot.Second > 1)
                        {
                            elementsToAnimate.Add(element);
                        }
                    }
                }

                if (elementsToAnimate.Count > 0)
                {
                    StartCoroutine(FusionAnimation(elementsToAnimate));
                }
            }
        }

        private IEnumerator FusionAnimation(List<InfoSlotWidget> elementsToAnimate)
        {
            for (var i = 0; i < elementsToAnimate.Count; i++)
            {
                // Waits for each slot's animation to finish before starting the next, then waits
                // one more frame.
                yield return StartCoroutine(elementsToAnimate[i].FusionAnimation());
            }

            yield return null;
        }
    }
}
