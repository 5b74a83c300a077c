/*
 * Turns keys and item or weapon categories into display text through the I2 LocalizationManager.
 * GetText returns the key itself when no translation comes back.
 */
using I2.Loc;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace RALTEVIK.UI
{
	public static class LocalizationUtility
	{
		public static string GetItemCategoryLocalization(ItemProfileBase item)
		{
			string result = item.Item.ItemCategories.First.ToString();

			string midKey = string.Empty;

			switch (item.Item.ItemCategories.First)
			{
				case ItemCategories.Ground:
					break;
			}
			
			return result;
		}
		public static string GetWeaponCategoryLocalisation(WeaponProfileBase weapon)
		{
			// The four named categories map to fixed keys; any other category shows its raw enum
			// name.
			switch (weapon.Weapon.Category)
			{
				case WeaponCategories.Daggers:
					return GetText("Daggers@WeaponCategories@UIText");
				case WeaponCategories.Swords:
					return GetText("Swords@WeaponCategories@UIText");
				case WeaponCategories.Axes:
					return GetText("Axes@WeaponCategories@UIText");
				case WeaponCategories.Spears:
					return GetText("Spears@WeaponCategories@UIText");
				default:
					return weapon.Weapon.Category.ToString();
					
			}
		}

		public static string GetText(string key)
		{
			var translation = LocalizationManager.GetTranslation(key);
			// A null translation returns the key, so an untranslated key such as LoaderJob's
			// default "Error@UIText" is shown as is.
			return translation ?? key;
		}
	}
}
