/*
 * One world-map province entry: Init labels it and makes it interactable when the province is
 * unlocked at the player's current level; clicks then switch to the province screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PrilaVo.Framework.Systems;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties;

namespace RALTEVIK.UI
{
	public class ProvinceBtn : MonoBehaviour, IPointerClickHandler
	{
		private ProvinceProfileBase _provinceProfileBase;

		public void Init(ProvinceProfileBase provinceProfileBase)
		{
			_provinceProfileBase = provinceProfileBase;
			GetComponent<Button>().interactable = _provinceProfileBase.IsUnlocked(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel());

			GetComponentInChildren<Text>().text = _provinceProfileBase.GetLocalizedName();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// This handler runs alongside the Button's own, regardless of interactable, so the
			// flag is checked here.
			if (GetComponent<Button>().interactable)
				GameManager.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.province);
		}
	}
}
