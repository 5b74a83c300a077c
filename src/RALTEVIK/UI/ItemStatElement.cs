/*
 * Fills one stat row for an inventory slot: damage for weapons, defense for shields and suits,
 * with the icon taken from the matching stat profile. When comparison is on and the compared slot
 * resolves to an item, it also shows the compared slot's value minus this slot's value. The
 * difference comes with an up or down arrow and a colored, signed number. Each item kind runs the
 * same steps in its own branch, and only the first branch whose type matches is used.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PrilaVo.Framework.Profiles.Stats;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;

namespace RALTEVIK.UI
{
    public class ItemStatElement : MonoBehaviour
    {
        [SerializeField]
        Image icon;

        [SerializeField]
        Text name;

        [SerializeField]
        Text amount;

        [SerializeField]
        RectTransform compareContainer;

        [SerializeField]
        Image compareUpIcon;

        [SerializeField]
        Image compareDownIcon;

        [SerializeField]
        Text compareValueText;

        /// <summary>
        /// Used when the compared slot's value is higher; downColor covers every other case that
        /// shows a difference.
        /// </summary>
        [SerializeField]
        Color upColor = Color.green;

        [SerializeField]
        Color downColor = Color.red;

        /// <summary>
        /// comparedSlot may be null; a non-null one must hold an item of the same kind as slot,
        /// because each branch casts the compared entity to its own type.
        /// </summary>
        public void Init(InventorySlotProperty slot, bool showComparedValues, InventorySlotProperty comparedSlot)
        {
            // slot must be non-null, since its First.First is read straight away.
            ItemProfileBase entity = EntityProfilesDb.GetProfile(slot.First.First) as ItemProfileBase;
            ItemProfileBase comparedEntity = null;

            if (comparedSlot != null)
            {
                comparedEntity = EntityProfilesDb.GetProfile(comparedSlot.First.First) as ItemProfileBase;
            }


            if (entity is WeaponProfileBase)
            {
                WeaponProfileBase weapon = entity as WeaponProfileBase;
                // The value is read from the slot itself, using the weapon's damage stat index and
                // the slot's First.Second index, not from the profile alone.
                var damageAmount = slot.First.GetStatCurrentValue(weapon.Weapon.Damage.Index, slot.First.Second.Index);
                // First throws if no stat profile has type Damage, so the profile database must
                // contain one.
                var damageStatProfile = EntityProfilesDb.GetProfiles<StatProfileBase>().First(x => x.Stat.StatModelProperty.First == StatTypes.Damage);
                var damageSprite = damageStatProfile.GetSprite(SpriteUsageTypes.StoreUI);

                icon.sprite = damageSprite;
                name.text = LocalizationUtility.GetText("Damage@Stats");
                // The 0 format rounds to a whole number, so 12.6 shows as + 13.
                amount.text = string.Format("+ {0:0}", damageAmount);

                if (showComparedValues && comparedEntity != null)
                {
                    var comparedDamageAmount = comparedSlot.First.GetStatCurrentValue((comparedEntity as WeaponProfileBase).Weapon.Damage.Index, comparedSlot.First.Second.Index);
                    // The difference row appears only when the values differ; equal values hide
                    // it, even though the else branch below still fills its text.
                    compareContainer.gameObject.SetActive(Mathf.Abs(comparedDamageAmount - damageAmount) > 0);
                    compareUpIcon.gameObject.SetActive(comparedDamageAmount > damageAmount);
                    compareDownIcon.gameObject.SetActive(comparedDamageAmount < damageAmount);

                    string colorFormat = "FFFFFFFF";
                    string amountFormat = "+";
                    // Example: this slot 10 and compared 14 give the up arrow and +4 in upColor,
                    // while compared 7 gives the down arrow and -3 in downColor. A difference of
                    // 0.4 shows the row with the text +0, because the number is rounded.
                    if (comparedDamageAmount > damageAmount)
                    {
                        colorFormat = ColorUtility.ToHtmlStringRGBA(upColor);
                        amountFormat = "+";
                    }
                    else
                    {
                        colorFormat = ColorUtility.ToHtmlStringRGBA(downColor);
                        amountFormat = "-";
                    }
                    compareValueText.text = string.Format("<color=#{0}>{1}{2:0}</color>", colorFormat, amountFormat, Mathf.Abs(comparedDamageAmount - damageAmount));
                }
                else
                {
                    // Without comparison, or when the compared slot's profile is not an item, the
                    // difference row is hidden.
                    compareContainer.gameObject.SetActive(false);
                }
            }
            else if (entity is ShieldProfileBase)
            {
                // Shields read defense from their Armor data, as suits do below, and share the
                // Defense stat icon.
                ShieldProfileBase armor = entity as ShieldProfileBase;

                var armorStatProfile = EntityProfilesDb.GetProfiles<StatProfileBase>().First(x => x.Stat.StatModelProperty.First == StatTypes.Defense);
                var armorSprite = armorStatProfile.GetSprite(SpriteUsageTypes.StoreUI);

                var armornAmount = slot.First.GetStatCurrentValue(armor.Armor.Defense.Index, slot.First.Second.Index);

                icon.sprite = armorSprite;
                name.text = LocalizationUtility.GetText("Armor@Stats");
                amount.text = string.Format("+ {0:0}", armornAmount);

                if (showComparedValues && comparedEntity != null)
                {
                    var comparedArmorAmount = comparedSlot.First.GetStatCurrentValue((comparedEntity as ShieldProfileBase).Armor.Defense.Index, comparedSlot.First.Second.Index);
                    // The same difference rules as the weapon branch, applied to defense.
                    compareContainer.gameObject.SetActive(Mathf.Abs(comparedArmorAmount - armornAmount) > 0);
                    compareUpIcon.gameObject.SetActive(comparedArmorAmount > armornAmount);
                    compareDownIcon.gameObject.SetActive(comparedArmorAmount < armornAmount);

                    string colorFormat = "FFFFFFFF";
                    string amountFormat = "+";
                    if (comparedArmorAmount > armornAmount)
                    {
                        colorFormat = ColorUtility.ToHtmlStringRGBA(upColor);
                        amountFormat = "+";
                    }
                    else
                    {
                        colorFormat = ColorUtility.ToHtmlStringRGBA(downColor);
                        amountFormat = "-";
                    }
                    compareValueText.text = string.Format("<color=#{0}>{1}{2:0}</color>", colorFormat, amountFormat, Mathf.Abs(comparedArmorAmount - armornAmount));
                }
                else
                {
                    compareContainer.gameObject.SetActive(false);
                }
            }
            else if (entity is SuitProfileBase)
            {
                // Suits use the same Defense stat profile and Armor@Stats label as shields.
                SuitProfileBase armor = entity as SuitProfileBase;

                var armorStatProfile = EntityProfilesDb.GetProfiles<StatProfileBase>().First(x => x.Stat.StatModelProperty.First == StatTypes.Defense);
                var armorSprite = armorStatProfile.GetSprite(SpriteUsageTypes.StoreUI);

                var armornAmount = slot.First.GetStatCurrentValue(armor.Armor.Defense.Index, slot.First.Second.Index);

                icon.sprite = armorSprite;
                name.text = LocalizationUtility.GetText("Armor@Stats");
                amount.text = string.Format("+ {0:0}", armornAmount);

                if (showComparedValues && comparedEntity != null)
                {
                    var comparedArmorAmount = comparedSlot.First.GetStatCurrentValue((comparedEntity as SuitProfileBase).Armor.Defense.Index, comparedSlot.First.Second.Index);
                    compareContainer.gameObject.SetActive(Mathf.Abs(comparedArmorAmount - armornAmount) > 0);
                    compareUpIcon.gameObject.SetActive(comparedArmorAmount > armornAmount);
                    compareDownIcon.gameObject.SetActive(comparedArmorAmount < armornAmount);

                    string colorFormat = "FFFFFFFF";
                    string amountFormat = "+";
                    if (comparedArmorAmount > armornAmount)
                    {
                        colorFormat = ColorUtility.ToHtmlStringRGBA(upColor);
                        amountFormat = "+";
                    }
                    else
                    {
                        colorFormat = ColorUtility.ToHtmlStringRGBA(downColor);
                        amountFormat = "-";
                    }
                    compareValueText.text = string.Format("<color=#{0}>{1}{2:0}</color>", colorFormat, amountFormat, Mathf.Abs(comparedArmorAmount - armornAmount));
                }
                else
                {
                    compareContainer.gameObject.SetActive(false);
                }
            }
        }
    }
}
