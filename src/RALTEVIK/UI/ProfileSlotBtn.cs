/*
 * Displays a clickable equipment slot. Init shows the icon of the first item equipped under any of
 * its slot types, checked in array order, with a rarity frame. When none of those types has an
 * item equipped, Init hides the icon. Clicks are passed to OnClick subscribers, and SetSelected
 * toggles a border.
 */
using System;
using PrilaVo.Framework.Data.Profiles;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace RALTEVIK.UI
{
	public class ProfileSlotBtn : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField] private Image _iconImage;
		[SerializeField] private GameObject _iconGameObject;
		[SerializeField] private GameObject _borderGameObject;
		[SerializeField] private Image _rarityImage;

		/// <summary>
		/// Defaults to the main arm; the item panel writes equipment through the first entry only.
		/// </summary>
		[SerializeField]
		private EquipmentSlots[] _slotTypes = new[] {EquipmentSlots.MainArm};

		public EquipmentSlots[] SlotTypes
		{
			get { return _slotTypes; }
		}

		public event Action<ProfileSlotBtn> OnClick;

		public void Init()
		{
			// Without both icon references Init returns early and leaves the icon as it was.
			if (_iconGameObject == null || _iconImage == null)
			{
				return;
			}

			ItemProfileBase itemProfileBase = null;
			foreach (var slotType in _slotTypes)
			{
				itemProfileBase = PlayerDataManager.GetPlayerAvatar().GetEquipmentProfile(slotType);
				if (itemProfileBase != null)
				{
					break;
				}
			}

			if (itemProfileBase == null)
			{
				_iconGameObject.SetActive(false);
				return;
			}

			_iconGameObject.SetActive(true);
			_iconImage.sprite = itemProfileBase.GetSprite(SpriteUsageTypes.StoreUI);

			var gradeProfiles = EntityProfilesDb.GetProfiles<GradeProfile>();

			// Rarity is used directly as an index into the grade profile list, so a rarity at or
			// past the list's count throws.
			_rarityImage.sprite = gradeProfiles[itemProfileBase.Item.Fusion.Rarity]
				.GetSprite(SpriteUsageTypes.StoreUI);
		}

		public void SetSelected(bool isSelect)
		{
			if (_borderGameObject)
			{
				_borderGameObject.SetActive(isSelect);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// A click with no subscribers is ignored.
			if (OnClick == null)
			{
				return;
			}
			OnClick(this);
		}
	}
}
