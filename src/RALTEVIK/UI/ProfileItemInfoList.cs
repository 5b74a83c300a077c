/*
 * Builds and drives a scrollable list of ProfileItemElement tiles for one equipment slot type.
 * Reload destroys the old tiles and filters the player avatar's inventory to equipment whose
 * category matches the slot's first slot type. It then sorts those entries by rarity, clones one
 * tile per entry from a template, and marks the currently equipped one as equipped and selected.
 * Tile events are passed on through this list's own OnClick, OnDoubleClick and OnHold. A
 * ScrollSnaping component on the scroll rect receives the item count and target index, and the up
 * and down buttons step its current index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;

namespace RALTEVIK.UI
{
    public class ProfileItemInfoList : MonoBehaviour
    {
        /// <summary>
        /// Clones are placed under this template's parent and activated explicitly after
        /// Instantiate.
        /// </summary>
        [SerializeField] private ProfileItemElement _elementPrefub;
        [SerializeField] private ScrollRect _scroll;

        public ScrollRect Scroll
        {
            get { return _scroll; }
        }

        [SerializeField] private Button upButton;
        [SerializeField] private Button downButton;

        private List<ProfileItemElement> elements = new List<ProfileItemElement>();

        public ProfileItemElement SelectedElement
        {
            get { return selectedElement; }
        }

        private ProfileItemElement selectedElement;
        private ProfileItemElement equipedItemElement;

        public ProfileItemElement EquipedItemElement
        {
            get { return equipedItemElement; }
        }

        public event Action<ProfileItemElement> OnClick;
        public event Action<ProfileItemElement> OnDoubleClick;
        public event Action<ProfileItemElement> OnHold;

        private int selectedIndex;

        private void Awake()
        {
            upButton.onClick.AddListener(OnUpButton);
            downButton.onClick.AddListener(OnDownButton);
        }

        public void Reload(ProfileSlotBtn slotTypes)
        {
            // GetComponentsInChildren without includeInactive finds only active tiles. Handlers
            // are removed before each Destroy, so a dying tile cannot call back into this list.
            foreach (var element in GetComponentsInChildren<ProfileItemElement>())
            {
                element.OnClick -= ElementOnClick;
                element.OnDoubleClick -= ElementOnDoubleClick;
                element.OnHold -= ElementOnHold;

                Destroy(element.gameObject);
            }

            elements.Clear();

            var avatar = PlayerDataManager.GetPlayerAvatar(0);
            // Entries whose profile is not equipment drop out, because the as-cast yields null,
            // which tests false. The second condition keeps only items whose category matches
            // SlotTypes[0].
            var itemsInventory = avatar.Unit.Inventory.Inventory.Where(x =>
                (EntityProfilesDb.GetProfile(x.First.First) as EquipmentProfileBase) &&
                (EntityProfilesDb.GetProfile(x.First.First) as EquipmentProfileBase).Item.ItemCategories.Second ==
                slotTypes.SlotTypes[0]).ToList();

            // OrderBy sorts by rarity ascending and is stable, so items of equal rarity keep their
            // inventory order.
            itemsInventory =
                itemsInventory.OrderBy(x =>
                {
                    var profile = EntityProfilesDb.GetProfile(x.First.First) as ItemProfileBase;
                    return profile.Item.Fusion.Rarity;
                }).ToList();

            // If no listed item is equipped, selectedIndex stays 0.
            selectedIndex = 0;

            for (var i = 0; i < itemsInventory.Count; i++)
            {
                var itemInventory = itemsInventory[i];
                var item = Instantiate(_elementPrefub, _elementPrefub.transform.parent);
                item.gameObject.SetActive(true);
                
                item.Init(itemInventory);
                item.OnClick += ElementOnClick;
                item.OnDoubleClick += ElementOnDoubleClick;
                item.OnHold += ElementOnHold;

                item.SetEquiped(false);
                item.SetSelected(false);

                // The equipped item is found by comparing the avatar's equipment inventory id for
                // this slot type with the entry's inventory index.
                if (avatar.GetEquipmentInventoryId(slotTypes.SlotTypes[0]) == itemInventory.Index)
                {
                    selectedIndex = i;
                    equipedItemElement = item;
                    item.SetEquiped(true);
                    item.SetSelected(true);
                }

                elements.Add(item);
            }

            _scroll.GetComponent<ScrollSnaping>().SetDataCount(itemsInventory.Count);
            // The scroll index runs in reverse of list order: with 5 items and the equipped one at
            // i = 1, ScrollTo receives 5 - 1 - 1 = 3, and the true flag is passed for this initial
            // jump.
            _scroll.GetComponent<ScrollSnaping>().ScrollTo(itemsInventory.Count - selectedIndex - 1, true);
        }

        private void ElementOnHold(ProfileItemElement element)
        {
            if(OnHold == null)
                return;
            
            OnHold(element);
        }

        private void ElementOnDoubleClick(ProfileItemElement element)
        {
            if(OnDoubleClick == null)
                return;
            
            OnDoubleClick(element);
        }

        private void ElementOnClick(ProfileItemElement element)
        {
            if(OnClick == null)
                return;
            
            OnClick(element);
        }

        private void OnDownButton()
        {
            // The down button moves ScrollSnaping's current index back by one and the up button
            // moves it forward; both pass false, unlike the Reload jump.
            _scroll.GetComponent<ScrollSnaping>().ScrollTo(_scroll.GetComponent<ScrollSnaping>().CurrentIndex - 1, false);
        }

        private void OnUpButton()
        {
            _scroll.GetComponent<ScrollSnaping>().ScrollTo(_scroll.GetComponent<ScrollSnaping>().CurrentIndex + 1, false);
        }
    }
}
