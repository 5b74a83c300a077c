/*
 * Turns a "new equipment" marker on a profile slot on or off. It checks whether any item in the
 * player's new-equipment list has a category equal to the slot's first slot type. The marker is
 * recomputed from the whole list on enable and whenever an item is unset. When an item is set,
 * only that item is checked, and the check can only switch the marker on.
 */
using System.Collections.Generic;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace RALTEVIK.UI
{
    [RequireComponent(typeof(ProfileSlotBtn))]
    public class NewEquipmentSlotMarker : MonoBehaviour
    {
        [SerializeField]
        private GameObject marker = null;
        
        private ProfileSlotBtn slot;

        private void Awake()
        {
            // Subscribed in Awake and removed in OnDestroy, so the handlers keep running while the
            // object is disabled but not after it is destroyed.
            PlayerDataManager.OnSetNewEquipment += this.PlayerDataManagerOnSetNewEquipment;
            PlayerDataManager.OnUnsetNewEquipment += this.PlayerDataManagerOnUnsetNewEquipment;

            slot = GetComponent<ProfileSlotBtn>();
        }

        private void OnDestroy()
        {
            PlayerDataManager.OnSetNewEquipment -= this.PlayerDataManagerOnSetNewEquipment;
            PlayerDataManager.OnUnsetNewEquipment -= this.PlayerDataManagerOnUnsetNewEquipment;
        }

        private void OnEnable()
        {
            marker.SetActive(CheckSlot());
        }

        private void PlayerDataManagerOnSetNewEquipment(int id)
        {
            var newMarker = this.CheckSlot(id);
            
            // This only ever activates the marker, because the new item says nothing about the
            // other entries still in the list.
            if (newMarker && !this.marker.activeSelf)
                this.marker.gameObject.SetActive(true);
        }

        private void PlayerDataManagerOnUnsetNewEquipment(int id)
        {
            // The whole list is rescanned, because another new item may still match this slot
            // after one is removed.
            marker.SetActive(CheckSlot());
        }

        /// <summary>
        /// Matches on the item's category against the slot's first type only; ids that are not
        /// equipment, or a slot with no types, give false.
        /// </summary>
        private bool CheckSlot(int id)
        {
            var profileBase = EntityProfilesDb.GetProfile(id) as EquipmentProfileBase;

            if (!profileBase)
                return false;

            if (this.slot.SlotTypes.Length == 0)
                return false;

            if (profileBase.Item.ItemCategories.Second == this.slot.SlotTypes[0])
                return true;
            
            return false;
        }

        /// <summary>
        /// Returns true on the first listed item whose category matches. An empty list, or a slot
        /// with no types, gives false. Ids that are not equipment profiles are skipped.
        /// </summary>
        private bool CheckSlot()
        {
            List<int> equipment = PlayerDataManager.PlayerData.NewEquipment;

            foreach (var ide in equipment)
            {
                var profileBase = EntityProfilesDb.GetProfile(ide) as EquipmentProfileBase;

                // This is checked inside the loop, so with an empty equipment list the method
                // still returns false from the end.
                if (this.slot.SlotTypes.Length == 0)
                    return false;
                
                if (!profileBase)
                    continue;

                if (profileBase.Item.ItemCategories.Second == this.slot.SlotTypes[0])
                    return true;
            }

            return false;
        }
    }
}
