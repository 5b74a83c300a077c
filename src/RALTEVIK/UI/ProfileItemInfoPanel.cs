/*
 * Runs an equipment screen in which a slot button loads that slot's items into a list, and the
 * list's click, double-click and hold events preview, commit or compare items. A single click
 * equips the item on the avatar at once as an unsaved preview. originalInventorySlot, captured
 * when a slot opens, is what Reset and slot switches write back. A double-click or the equip
 * button replaces it with the chosen item and saves. The equip, upgrade and break buttons are
 * refreshed after each action, and breaking turns an item's experience into iron.
 */
using System;
using System.Linq;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Data.Profiles.Game;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Quests;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
	public class ProfileItemInfoPanel : MonoBehaviour
	{
		[SerializeField]
		private AudioClip breakClip;
		
		[SerializeField] 
		private ProfileItemInfoList _itemList;
		
		[SerializeField] 
		private ItemDescriptionPanel selectedItemDescription;
		[SerializeField] 
		private ItemDescriptionPanel itemDescriptionPanel;
		
		[SerializeField] 
		private ItemDescriptionPanel equippedDescriptionPanel;
		
		[SerializeField] 
		private GameObject itemsInfoPanel;
		
		[SerializeField] 
		private GameObject[] _hidedElements;
		
		[SerializeField] 
		private Button breakItemButton;
		
		[SerializeField] 
		private Text breakButtonText;
		
		[SerializeField] 
		private Image breakButtonImage;

		[SerializeField] private Button upgradeItemButton;

		[SerializeField] private Button equipButton;

		public Button EquipButton
		{
			get { return equipButton; }
		}

		[SerializeField] private UpgradeItemPanel upgradeItemPanel;


		/// <summary>
		/// Slot whose items are listed; Reset, slot switches and breaking write equipment through
		/// its SlotTypes[0].
		/// </summary>
		private ProfileSlotBtn _selectedSlot;
		/// <summary>
		/// Highlighted list element; the equip, upgrade and break buttons are derived from it.
		/// </summary>
		private ProfileItemElement selectedItemElement;
		/// <summary>
		/// Element treated as committed; equip and break stay hidden while it is also the selected
		/// element.
		/// </summary>
		private ProfileItemElement equipedItemElement;

		/// <summary>
		/// Inventory entry to put back into the selected slot; when null, Reset unequips the slot
		/// with -1 instead.
		/// </summary>
		private InventorySlotProperty originalInventorySlot;

		/// <summary>
		/// Wires the slot buttons present as children now and the list events once for the object's
		/// lifetime; slot buttons added later get no handler.
		/// </summary>
		private void Awake()
		{
			originalInventorySlot = null;
			var buttons = GetComponentsInChildren<ProfileSlotBtn>();
			foreach (var btn in buttons)
			{
				btn.OnClick += SlotButtonOnClick;
			}

			_itemList.OnClick += ItemListOnClick;
			_itemList.OnDoubleClick += ItemListOnDoubleClick;
			_itemList.OnHold += ItemListOnHold;

			equipButton.onClick.AddListener(EquipButton_OnCLick);
			upgradeItemButton.onClick.AddListener(UpgradeButton_OnClick);
			breakItemButton.onClick.AddListener(BreakButton_OnClick);
			
		}

		/// <summary>
		/// Refreshes every slot icon from current equipment each time the panel opens.
		/// </summary>
		private void OnEnable()
		{
			var buttons = GetComponentsInChildren<ProfileSlotBtn>();
			foreach (var btn in buttons)
			{
				btn.Init();
			}
		}

		/// <summary>
		/// Closing the panel rolls back an uncommitted preview through Reset.
		/// </summary>
		private void OnDisable()
		{
			Reset();
		}

		/// <summary>
		/// Writes originalInventorySlot into the selected slot, or -1 when none was captured, then
		/// clears all selection state; with no selected slot it only clears.
		/// </summary>
		public void Reset()
		{
			if (originalInventorySlot != null && _selectedSlot != null)
			{
				PlayerDataManager.GetPlayerAvatar().SetEquipment(_selectedSlot.SlotTypes[0],
					originalInventorySlot.Index);
				_selectedSlot.Init();
			}
			else if (_selectedSlot)
			{
				PlayerDataManager.GetPlayerAvatar().SetEquipment(_selectedSlot.SlotTypes[0], -1);
			}

			originalInventorySlot = null;
			_selectedSlot = null;
			selectedItemElement = null;
			equipedItemElement = null;
		}

		/// <summary>
		/// Public entry for choosing a slot; it follows the same path as a click on the slot
		/// button.
		/// </summary>
		public void GearToggle(ProfileSlotBtn button)
		{
			SlotButtonOnClick(button);
		}

		private void SlotButtonOnClick(ProfileSlotBtn button)
		{
			if (_selectedSlot != null)
			{
				_selectedSlot.SetSelected(false);
				// The old slot gets its original entry back only when the equipped element's item
				// index differs from it.
				if (originalInventorySlot != null && equipedItemElement != null &&
				    equipedItemElement.Item.Index != originalInventorySlot.Index)
				{
					PlayerDataManager.GetPlayerAvatar().SetEquipment(_selectedSlot.SlotTypes[0],
						originalInventorySlot.Index);
					_selectedSlot.Init();
				}
			}

			_selectedSlot = button;
			_selectedSlot.SetSelected(true);
			foreach (var element in _hidedElements)
			{
				element.SetActive(false);
			}

			// Read on every call, so whatever is equipped in the slot now becomes the new restore
			// target.
			int inventoryId = PlayerDataManager.GetPlayerAvatar().GetEquipmentInventoryId(_selectedSlot.SlotTypes[0]);
			originalInventorySlot = PlayerDataManager.GetPlayerAvatar().GetInventorySlot(inventoryId);
			itemsInfoPanel.gameObject.SetActive(true);
			selectedItemDescription.gameObject.SetActive(true);
			selectedItemDescription.Init(originalInventorySlot, true);
			// After Reload, the list's equipped element seeds both selection fields, so equip and
			// break start hidden.
			_itemList.Reload(button);

			equipedItemElement = _itemList.EquipedItemElement;
			selectedItemElement = _itemList.EquipedItemElement;
			UpdateEquipButton();
			UpdateUpgradeButton();
			UpdateBreakButton();
		}

		private void ReloadList()
		{
		}

		/// <summary>
		/// Shows the held item in the detail panel. A second panel shows the equipped item, also
		/// initialised with the held item, but only when another element is equipped and has an
		/// item; otherwise the second panel is hidden.
		/// </summary>
		private void ItemListOnHold(ProfileItemElement obj)
		{
			itemDescriptionPanel.gameObject.SetActive(true);
			itemDescriptionPanel.Init(obj.Item, true);
			itemDescriptionPanel.SetEquiped(false);

			if (equipedItemElement == null)
			{
				equippedDescriptionPanel.gameObject.SetActive(false);
			}
			else if (obj.Item == equipedItemElement.Item)
			{
				itemDescriptionPanel.SetEquiped(true);
				equippedDescriptionPanel.gameObject.SetActive(false);
			}
			else
			{
				if (equipedItemElement.Item != null)
				{
					equippedDescriptionPanel.gameObject.SetActive(true);
					equippedDescriptionPanel.Init(equipedItemElement.Item, true, obj.Item);
					equippedDescriptionPanel.SetEquiped(true);
				}
				else
				{
					equippedDescriptionPanel.gameObject.SetActive(false);
				}
			}
		}

		private void ItemListOnDoubleClick(ProfileItemElement element)
		{
			// Clicks are ignored while the hold detail panel is open.
			if (itemDescriptionPanel.gameObject.activeSelf)
			{
				return;
			}

			// The chosen item becomes the restore target, so Reset and slot switches keep it
			// instead of rolling it back.
			originalInventorySlot = element.Item;
			if (equipedItemElement != null)
			{
				equipedItemElement.SetEquiped(false);
			}

			equipedItemElement = element;
			equipedItemElement.SetEquiped(true);

			_selectedSlot.Init();

			selectedItemDescription.Init(element.Item, true);

			// The event receives null when the item's profile is not equipment; the save happens
			// after the event.
			var profile = EntityProfilesDb.GetProfile(equipedItemElement.Item.First.First) as EquipmentProfileBase;
			PlayerDataManager.TriggerOnEquipItemEvent(profile);
			PlayerDataManager.Save();

			UpdateEquipButton();
			UpdateUpgradeButton();
			UpdateBreakButton();
		}

		private void ItemListOnClick(ProfileItemElement element)
		{
			// Same guard as double-click: nothing happens while the hold detail panel is open.
			if (itemDescriptionPanel.gameObject.activeSelf)
			{
				return;
			}


			if (selectedItemElement != null)
			{
				selectedItemElement.SetSelected(false);
			}

			selectedItemElement = element;
			selectedItemElement.SetSelected(true);

			var profile = EntityProfilesDb.GetProfile(element.Item.First.First) as ItemProfileBase;
			var itemEq = PlayerDataManager.GetPlayerAvatar().Unit.Inventory.GetItemSlot(profile);

			// With no inventory slot for this profile, one unit is added first, so the lookup
			// below finds an index to equip.
			if (itemEq == null)
			{
				var inventorySlotProperty = new PeldaTia.Framework.Data.Properties.ItemInfoProperty(profile.Id);
				PlayerDataManager.GetPlayerAvatar().Unit.Inventory.AddItem(inventorySlotProperty, 1);
			}

			var indexSelected = PlayerDataManager.GetPlayerAvatar().Unit.Inventory.GetItemSlot(profile).Index;
			// Preview equip into the slot named by the item's own category, not through
			// _selectedSlot; nothing is saved.
			PlayerDataManager.GetPlayerAvatar().SetEquipment(profile.Item.ItemCategories.Second, indexSelected);
			selectedItemDescription.Init(element.Item, true);

			UpdateEquipButton();
			UpdateUpgradeButton();
			UpdateBreakButton();
		}

		/// <summary>
		/// Hidden when nothing is selected, when the selected item is the equipped one, when any
		/// quest relates to it, or when the inventory has no entry with its id. Otherwise the
		/// button shows the iron reward.
		/// </summary>
		void UpdateBreakButton()
		{
			if (selectedItemElement == null || selectedItemElement.Item == null || selectedItemElement == equipedItemElement)
			{
				breakItemButton.gameObject.SetActive(false);
				return;
			}

			var profile = EntityProfilesDb.GetProfile(selectedItemElement.Item.First.First) as EquipmentProfileBase;
			var quests = PlayerDataManager.GetItemRelatedQuests(profile);
			if (quests.Count > 0)
			{
				breakItemButton.gameObject.SetActive(false);
				return;
			}

			var element = PlayerDataManager.GetPlayerAvatar().Unit.Inventory.Inventory.Find(x =>
				x.First.First == selectedItemElement.Item.First.First);
			if (element != null)
			{
				breakItemButton.gameObject.SetActive(true);
				var convertRate = EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings
					.XpToIronConvertRate;
				// Reward is floor(total xp × rate) but at least 5 + 2 × rarity. For example, 130
				// xp at rate 0.05 gives floor(6.5) = 6, and rarity 2 raises it to the minimum of
				// 9.
				var val = Mathf.FloorToInt(element.First.GetAllXp() * (float) convertRate);
				var minVal = 5 + profile.Item.Fusion.Rarity * 2;
				if (val < minVal)
				{
					val = minVal;
				}

				breakButtonText.text = "+" + val.ToString();

				// First throws if no currency profile is of type Iron.
				var profileCurrency = EntityProfilesDb
					.GetProfiles<CurrencyProfile>().First(x => x.Currency.CurrencyType == Currency.Iron);
				breakButtonImage.sprite = profileCurrency.GetSprite(SpriteUsageTypes.StoreUI);
			}
			else
			{
				breakItemButton.gameObject.SetActive(false);
			}
		}


		/// <summary>
		/// Shown only when the selected item has an inventory entry and the player holds more than
		/// zero iron and more than zero soft currency.
		/// </summary>
		void UpdateUpgradeButton()
		{
			if (selectedItemElement == null || selectedItemElement.Item == null)
			{
				upgradeItemButton.gameObject.SetActive(false);
				return;
			}

			var itemInventory = PlayerDataManager.GetPlayerAvatar().Unit.Inventory.Inventory.Find(x =>
				x.First.First == selectedItemElement.Item.First.First);
			var equipedIron = PlayerDataManager.GetCurrency(Currency.Iron);
			var equipedSoft = PlayerDataManager.GetCurrency(Currency.Soft);

			if (itemInventory != null && equipedIron > 0 && equipedSoft > 0)
			{
				upgradeItemButton.gameObject.SetActive(true);
				var needXp = itemInventory.First.Second.Second - itemInventory.First.Second.First;
				int equipedXp = PlayerDataManager.GetCurrency(Currency.Soft);
				var profile = EntityProfilesDb.GetProfiles<CurrencyProfile>()
					.First(x => x.Currency.CurrencyType == Currency.Soft);
			}
			else
			{
				upgradeItemButton.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Sets the label to TakeIn for weapons or shield profiles and to TakeOn for armor suits;
		/// any other item keeps the label the button already had.
		/// </summary>
		void UpdateEquipButton()
		{
			if (selectedItemElement == null || selectedItemElement.Item == null || selectedItemElement == equipedItemElement)
			{
				equipButton.gameObject.SetActive(false);
				return;
			}

			if (selectedItemElement != null && selectedItemElement.Item != null && selectedItemElement != equipedItemElement)
			{
				equipButton.gameObject.SetActive(true);
			}

			var profile = EntityProfilesDb.GetProfile(selectedItemElement.Item.First.First) as ItemProfileBase;
			var text = equipButton.GetComponentInChildren<Text>();

			if (text != null)
			{
				if (profile.Item.ItemCategories.First.Equals(ItemCategories.Weapon) ||
				    profile is ShieldProfileBase)
				{
					text.text = LocalizationUtility.GetText("TakeIn@UIButton");
				}

				if (profile.Item.ItemCategories.First.Equals(ItemCategories.Armor) && profile is SuitProfileBase)
				{
					text.text = LocalizationUtility.GetText("TakeOn@UIButton");
				}
			}
		}


		/// <summary>
		/// Requires selectedItemElement to be set.
		/// </summary>
		private void UpgradeButton_OnClick()
		{
			upgradeItemPanel.gameObject.SetActive(true);
			upgradeItemPanel.Init(selectedItemElement.Item);
		}


		/// <summary>
		/// Pays the same iron amount that UpdateBreakButton displays and removes one unit of the
		/// item. Its list element is destroyed, and the equipped element, if any, becomes the
		/// selection and restore target. That entry, or -1, is written into the slot, then the
		/// screen saves and rebuilds.
		/// </summary>
		private void BreakButton_OnClick()
		{
			var profile = EntityProfilesDb.GetProfile(selectedItemElement.Item.First.First) as EquipmentProfileBase;

			// Matches only entries whose profile converts to an equipment profile and whose id
			// equals the selected item's id.
			var element = PlayerDataManager.GetPlayerAvatar().Unit.Inventory.Inventory.Find(x =>
				(EntityProfilesDb.GetProfile(x.First.First) as EquipmentProfileBase) &&
				x.First.First == selectedItemElement.Item.First.First);

			var convertRate = EntityProfilesDb.GetProfiles<GameSettingsProfile>()[0].Settings
				.XpToIronConvertRate;
			var val = Mathf.FloorToInt(element.First.GetAllXp() * (float) convertRate);
			var minVal = 5 + profile.Item.Fusion.Rarity * 2;
			if (val < minVal)
			{
				val = minVal;
			}

			PlayerDataManager.AddCurrency(Currency.Iron, val);
			PlayerDataManager.GetPlayerAvatar().Unit.Inventory.RemoveItem(element.First, 1);

			selectedItemElement.SetSelected(false);
			Destroy(selectedItemElement.gameObject);
			// Uses Unity's object truthiness, so a destroyed equipped element counts as absent.
			if (equipedItemElement)
			{
				selectedItemElement = equipedItemElement;
				selectedItemElement.SetSelected(true);
				originalInventorySlot = selectedItemElement.Item;
			}

			if (originalInventorySlot != null)
			{
				PlayerDataManager.GetPlayerAvatar().SetEquipment(_selectedSlot.SlotTypes[0], originalInventorySlot.Index);
			}
			else
			{
				PlayerDataManager.GetPlayerAvatar().SetEquipment(_selectedSlot.SlotTypes[0], -1);
			}

			PlayerDataManager.Save();
			// Re-selects the current slot, reloading the list and recapturing the equipment just
			// written.
			UpdateUI();
			
			GameManager.Instance.Audio.PlayClip(breakClip);
		}

		private void EquipButton_OnCLick()
		{
			ItemListOnDoubleClick(selectedItemElement);
		}

		/// <summary>
		/// Rebuilds the panel by selecting the current slot again; does nothing when no slot is
		/// selected.
		/// </summary>
		public void UpdateUI()
		{
			if (_selectedSlot != null)
			{
				SlotButtonOnClick(_selectedSlot);
			}
		}
	}
}
