/*
 * A selectable inventory tile that shows an item's icon, rarity frame, equipped marker and
 * new-equipment marker, and turns pointer input into click, double-click and hold events. A click
 * raises OnClick when the tile is not marked selected through SetSelected, and OnDoubleClick when
 * it is. Update accumulates press time and raises OnHold once per press after holdTime seconds.
 * The tile subscribes to PlayerDataManager's static new-equipment events in Awake and unsubscribes
 * in OnDestroy, toggling its marker when an event's id matches its item's profile id.
 */
using System;
using System.Linq;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class ProfileItemElement : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Image rarityImage;
        [SerializeField] private Image equipedImage;

        private InventorySlotProperty _item;
        private bool isSelected;
        private bool isEquiped;

        private float holdTimer;
        /// <summary>
        /// This is a threshold in seconds, compared against the sum of Time.deltaTime while the
        /// pointer is down.
        /// </summary>
        private float holdTime = 1.5f;
        private bool isPointerDown;

        public InventorySlotProperty Item
        {
            get { return _item; }
        }

        public event Action<ProfileItemElement> OnClick;
        public event Action<ProfileItemElement> OnDoubleClick;
        public event Action<ProfileItemElement> OnHold;

        [SerializeField] private GameObject newEquipmentMarker;

        private void Awake()
        {
            PlayerDataManager.OnSetNewEquipment += PlayerDataManagerOnSetNewEquipment;
            PlayerDataManager.OnUnsetNewEquipment += PlayerDataManagerOnUnsetNewEquipment;
        }

        private void OnDestroy()
        {
            PlayerDataManager.OnSetNewEquipment -= PlayerDataManagerOnSetNewEquipment;
            PlayerDataManager.OnUnsetNewEquipment -= PlayerDataManagerOnUnsetNewEquipment;
        }

        private void OnEnable()
        {
            // Each enable clears hold progress and the flags; the scale and equipped image set by
            // SetSelected and SetEquiped are left as they were.
            isPointerDown = false;
            holdTimer = 0;

            isSelected = false;
            isEquiped = false;
        }

        private void Update()
        {
            if (isPointerDown)
            {
                holdTimer += Time.deltaTime;
            }
            else
            {
                holdTimer = 0;
            }

            // Resetting the timer and isPointerDown means OnHold fires once per press, not once
            // per frame after the threshold.
            if (holdTimer > holdTime)
            {
                holdTimer = 0;
                isPointerDown = false;

                if(OnHold == null)
                    return;
                
                OnHold(this);
            }
        }

        public void Init(InventorySlotProperty item)
        {
            _item = item;

            // The slot must refer to an ItemProfileBase; otherwise profile is null and the next
            // line throws.
            var profile = EntityProfilesDb.GetProfile(item.First.First) as ItemProfileBase;
            _icon.sprite = profile.GetSprite(SpriteUsageTypes.StoreUI);

            var rarities = EntityProfilesDb.GetProfiles<GradeProfile>();

            // Rarity indexes the GradeProfile list directly, so the list order must line up with
            // the rarity values.
            rarityImage.sprite = rarities[profile.Item.Fusion.Rarity]
                .GetSprite(SpriteUsageTypes.StoreUI);

            // The marker's initial state comes from the stored NewEquipment set; later changes
            // arrive through the subscribed events.
            newEquipmentMarker.SetActive(PlayerDataManager.PlayerData.NewEquipment.Contains(_item.First.First));
        }

        public void SetSelected(bool isSelected)
        {
            this.isSelected = isSelected;

            var scale = Vector3.one;
            // Unselected tiles shrink to 80% scale, and a selected tile returns to full size.
            if (!isSelected)
                scale = Vector3.one * 0.8f;

            transform.localScale = scale;
        }

        public void SetEquiped(bool isEquiped)
        {
            this.isEquiped = isEquiped;

            equipedImage.enabled = isEquiped;
        }

        private void Click(PointerEventData eventData)
        {
            if (isSelected)
            {
                if (OnDoubleClick != null)
                    OnDoubleClick(this);
            }
            else
            {
                if (OnClick != null)
                    OnClick(this);
            }
            
            // Any click, single or double, clears this item's new-equipment flag.
            PlayerDataManager.UnsetNewEquipment(_item.First.First);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isPointerDown = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isPointerDown = false;
            holdTimer = 0;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if(holdTimer < holdTime)
                Click(eventData);
        }

        private void PlayerDataManagerOnUnsetNewEquipment(int id)
        {
            // Matching is by profile id, so every tile showing the same profile reacts to the
            // event.
            if (id == _item.First.First)
            {
                newEquipmentMarker.SetActive(false);
            }
        }

        private void PlayerDataManagerOnSetNewEquipment(int id)
        {
            if (id == _item.First.First)
            {
                newEquipmentMarker.SetActive(true);
            }
        }
    }
}
