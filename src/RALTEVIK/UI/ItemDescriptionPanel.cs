/*
 * Fills an item card with the name, category, description, rarity sprite and a list of stat rows
 * built from template elements. The slot-based Init picks a localized name by item kind and clears
 * the stat container. It then adds one base stat row and, when asked, one row per stat modifier,
 * passing an optional compared slot through to each row. The profile-based Init only sets name,
 * description and rarity, and toggles the card when called again with the same item. While active,
 * the card can close itself after a timeout or on any left mouse click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Profiles.Items;

namespace RALTEVIK.UI
{
    public class ItemDescriptionPanel : MonoBehaviour
    {
        [SerializeField]
        private Text itemName;
        [SerializeField]
        private Text itemCategory;
        [SerializeField]
        private Text itemDesciption;
        [SerializeField]
        private Image rarityImage;
        [SerializeField]
        private Image equipedImage;
        [SerializeField]
        private RectTransform itemStatsContainer;
        [SerializeField]
        private ItemStatElement itemStatElement;
        [SerializeField]
        private ItemStatModifierElement itemStatModifierElement;
        [SerializeField]
        private bool autoClose;
        [SerializeField]
        private float autoCloseTime = 10;
        [SerializeField]
        private bool closeOnClick;
        [SerializeField]
        private bool showCompareValues;

        /// <summary>
        /// Set only when autoClose is on, and Update reads it only in that case.
        /// </summary>
        private float enableTime;
        /// <summary>
        /// The last item shown; the profile-based Init compares against it to decide whether to
        /// toggle.
        /// </summary>
        private ItemProfileBase shownEntity;

        private void OnEnable()
        {
            if (autoClose)
            {
                enableTime = Time.time;
            }
        }

        private void Update()
        {
            // With autoCloseTime 10 and an enable at time 3.0, the card hides on the first frame
            // at or after 13.0.
            if (autoClose && Time.time >= enableTime + autoCloseTime)
            {
                gameObject.SetActive(false);
            }

            // Any left-button press anywhere closes the card, not only a click on it.
            if (closeOnClick && Input.GetMouseButtonDown(0))
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A profile that is not an item becomes null here and is ignored by the overload below.
        /// </summary>
        public void Init(int id)
        {
            EntityProfileBase entity = EntityProfilesDb.GetProfile(id);
            Init(entity as ItemProfileBase);
        }

        public void Init(ItemProfileBase entity)
        {
            if (!entity)
                return;

            // This toggles for the same item, so calling it twice with the same item closes the
            // card again; a different item is shown.
            gameObject.SetActive(!(gameObject.activeSelf && entity == shownEntity));
            shownEntity = entity;

            var gradeProfiles = EntityProfilesDb.GetProfiles<GradeProfile>();

            if (rarityImage)
            {
                // The grade profile list is indexed by the item's rarity value, so the rarity must
                // be a valid position in it.
                rarityImage.sprite = gradeProfiles[entity.Item.Fusion.Rarity].GetSprite(SpriteUsageTypes.StoreUI);
            }

            itemName.text = entity.GetLocalizedName();
            itemDesciption.text = entity.GetLocalizedDescription();
        }

        /// <summary>
        /// Unlike the overload above, this one always shows the card, except for a null slot, which
        /// hides it.
        /// </summary>
        public void Init(InventorySlotProperty slot, bool showMods, InventorySlotProperty comparedSlot = null)
        {
            if (slot == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);

            // The slot's item id resolves to the profile that supplies the name, description,
            // rarity and modifiers.
            ItemProfileBase entity = EntityProfilesDb.GetProfile(slot.First.First) as ItemProfileBase;
            shownEntity = entity;

            itemName.text = entity.GetLocalizedName();
            // The name overrides are independent checks on the internal name, so if several
            // substrings match, the last one in order wins; a name with no match keeps the
            // localized profile name.
            if (entity is WeaponProfileBase)
            {
                if (entity.Name.Contains("Pugio"))
                {
                    itemName.text = LocalizationUtility.GetText("Pugio@WeaponNames@UIText");
                }
                if (entity.Name.Contains("Gladius"))
                {
                    itemName.text = LocalizationUtility.GetText("Gladius@WeaponNames@UIText");
                }
                if (entity.Name.Contains("Spata"))
                {
                    itemName.text = LocalizationUtility.GetText("Spata@WeaponNames@UIText");
                }
                if (entity.Name.Contains("Scramasaks"))
                {
                    itemName.text = LocalizationUtility.GetText("Skramasaks@WeaponNames@UIText");
                }
                if (entity.Name.Contains("Ksifos"))
                {
                    itemName.text = LocalizationUtility.GetText("Ksifos@WeaponNames@UIText");
                }
                if (entity.Name.Contains("Kopis"))
                {
                    itemName.text = LocalizationUtility.GetText("Kopis@WeaponNames@UIText");
                }
                if (entity.Name.Contains("Axe"))
                {
                    itemName.text = LocalizationUtility.GetText("Axe@WeaponNames@UIText");
                }
                if (entity.Name.Contains("Spear"))
                {
                    itemName.text = LocalizationUtility.GetText("Spear@WeaponNames@UIText");
                }

            }

            if (entity is ShieldProfileBase)
            {
                if (entity.Name.Contains("Buckler"))
                {
                    itemName.text = LocalizationUtility.GetText("Buckler@ShieldNames@UIText");
                }
                if (entity.Name.Contains("Goplon"))
                {
                    itemName.text = LocalizationUtility.GetText("Goplon@ShieldNames@UIText");
                }
                if (entity.Name.Contains("Tower"))
                {
                    itemName.text = LocalizationUtility.GetText("Tower@ShieldNames@UIText");
                }
                if (entity.Name.Contains("Scutum"))
                {
                    itemName.text = LocalizationUtility.GetText("Scutum@ShieldNames@UIText");
                }
            }

            if (entity is SuitProfileBase)
            {
                // Suits are named by their armor category rather than by their own name.
                if ((entity as ArmorProfileBase).Armor.Category == ArmorCategories.Light)
                {
                    itemName.text = LocalizationUtility.GetText("Light@ArmorNames@UIText");
                }
                if ((entity as ArmorProfileBase).Armor.Category == ArmorCategories.Medium)
                {
                    itemName.text = LocalizationUtility.GetText("Medium@ArmorNames@UIText");
                }
                if ((entity as ArmorProfileBase).Armor.Category == ArmorCategories.Heavy)
                {
                    itemName.text = LocalizationUtility.GetText("Heavy@ArmorNames@UIText");
                }
            }

            itemDesciption.text = entity.GetLocalizedDescription();

            var gradeProfiles = EntityProfilesDb.GetProfiles<GradeProfile>();

            if (rarityImage)
            {
                rarityImage.sprite = gradeProfiles[entity.Item.Fusion.Rarity].GetSprite(SpriteUsageTypes.StoreUI);
            }

            // Destroy old value
            List<RectTransform> olds = itemStatsContainer.GetComponentsInChildren<RectTransform>().ToList();
            // The list is taken before the new rows are added, so only earlier rows are removed.
            // Nested children are in it as well, which does no harm because Destroy takes effect
            // at the end of the frame.
            for (int i = 0; i < olds.Count; i++)
            {
                if (olds[i] != itemStatsContainer)
                {
                    Destroy(olds[i].gameObject);
                }
            }


            // The row for the item's main stat always comes first, and modifier rows follow in
            // StatModifiers order.
            var element = Instantiate(itemStatElement, itemStatsContainer);
            element.Init(slot, showCompareValues, comparedSlot);
            // Copies inherit the template's active state, so each one is switched on explicitly.
            element.gameObject.SetActive(true);


            if (showMods)
            {
                foreach (var item in entity.Item.StatModifiers)
                {
                    var itemMod = Instantiate(itemStatModifierElement, itemStatsContainer);
                    itemMod.Init(slot, item, showCompareValues, comparedSlot);
                    itemMod.gameObject.SetActive(true);
                }
            }


            // Category text is set only for weapons, suits and shields; other kinds keep whatever
            // text was there before.
            if (entity is WeaponProfileBase)
            {


                itemCategory.text = LocalizationUtility.GetWeaponCategoryLocalisation(entity as WeaponProfileBase);
            }

            if (entity is SuitProfileBase)
            {
                itemCategory.text = LocalizationUtility.GetText("Armor@UIText");
            }

            if (entity is ShieldProfileBase)
            {
                itemCategory.text = LocalizationUtility.GetText("Shields@UIText");
            }
        }

        /// <summary>
        /// Only toggles the equipped marker and leaves the shown item unchanged.
        /// </summary>
        public void SetEquiped(bool isEquiped)
        {
            equipedImage.enabled = isEquiped;
        }
    }
}
