/*
 * Rebuilds one ProvinceBtn per province profile each time it is enabled and destroys them when
 * disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.WorldMap;

namespace RALTEVIK.UI
{
	public class WorldMap : MonoBehaviour
	{
		[SerializeField]
		private ProvinceBtn _provinceBtnPrefub;
		private List<ProvinceBtn> _loadedProvinces = new List<ProvinceBtn>();

		private void OnEnable()
		{
			// Calling OnDisable first clears any buttons still listed, so re-enabling never
			// duplicates them.
			OnDisable();
			foreach (var provinceData in EntityProfilesDb.GetProfiles<ProvinceProfileBase>())
			{
				// Clones are activated, so an inactive template can serve as the prefab.
				var newProfnceBtn = Instantiate(_provinceBtnPrefub, transform);
				newProfnceBtn.gameObject.SetActive(true);
				newProfnceBtn.Init(provinceData);
				_loadedProvinces.Add(newProfnceBtn);
			}
		}

		private void OnDisable()
		{
			foreach (var provinceBtn in _loadedProvinces)
			{
				Destroy(provinceBtn.gameObject);
			}
			_loadedProvinces.Clear();
		}
	}
}
