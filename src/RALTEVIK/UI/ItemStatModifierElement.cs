/*
 * Fills one row of an item's stat list with the stat's icon, localized name and the slot's
 * modifier value, and can also compare it with another slot's item. Init turns the modifier into a
 * projected stat k, starting from the base value of the player-controlled character's stat with
 * that index. For a compared item with a modifier on the same stat index, it builds p the same way
 * and shows the signed difference p - k with an up or down icon and color. Percent types scale the
 * base by (1 + value); the other types add the value to it.
 */
using System;
using System.Linq;
using AdapterRPGtoTPC;
using DZ_RPG_Engine;
using PrilaVo.Framework.Profiles.Stats;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Project.Features.Stats.Data;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class ItemStatModifierElement : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Text name;
        [SerializeField] private Text amount;

        [SerializeField] private RectTransform compareContainer;
        [SerializeField] private Image compareUpIcon;
        [SerializeField] private Image compareDownIcon;
        [SerializeField] private Text compareValueText;

        /// <summary>
        /// upColor tints the compare text when p &gt; k, and downColor tints it in every other
        /// case.
        /// </summary>
        [SerializeField] private Color upColor = Color.green;
        [SerializeField] private Color downColor = Color.red;

        public void Init(InventorySlotProperty slot, StatModifierProperty statModifier, bool showComparedValues,
            InventorySlotProperty comparedSlot)
        {
            var setItem = EntityProfilesDb.GetProfile(slot.First.First) as ItemProfileBase;

            ItemProfileBase comparedItem = null;
            // When no compared slot is given, comparedItem stays null, and the compare container
            // is hidden at the end.
            if (comparedSlot != null)
            {
                comparedItem = EntityProfilesDb.GetProfile(comparedSlot.First.First) as ItemProfileBase;
            }

            // This flag is true only for the None and AbsoluteTotal types and is passed on to
            // GetStatCurrentValue; the compared value below takes it from its own modifier's type.
            var isPercent = statModifier.First == StatModifierType.None ||
                            statModifier.First == StatModifierType.AbsoluteTotal;
            var value = slot.First.GetStatCurrentValue(statModifier.Second, slot.First.Second.Index, isPercent);
            // The "0" format rounds to a whole number, so 12.6 shows as "13".
            var valueText = value.ToString("0");

            var playerRPGObjs = RPGGOTransformsManager.GetAllRPG<HumanCharacter>();
            // First throws InvalidOperationException if no HumanCharacter has ControlledByPlayer
            // set, so one must exist before Init runs.
            var player = playerRPGObjs.First(x => x.ControlledByPlayer);

            var playerStats = player.StatsController.GetStatOfType(statModifier.Index);
            // k is the player's stat as it would be with this item: the base value adjusted by
            // this modifier.
            var k = playerStats.BaseValue;
            if (statModifier.First == StatModifierType.PercentBase || statModifier.First == StatModifierType.PercentTotal)
            {
                // Percent values are fractions: 0.15 shows as "15%", and with a base of 200, k
                // becomes 200 * 1.15 = 230. A flat value of 20 gives k = 220 instead.
                valueText = (value * 100).ToString("0");
                valueText += "%";
                k *= (1 + value);
            }
            else
            {
                k += value;
            }

            // The stat profile is found by matching StatModelProperty.First to the modifier's
            // index; FirstOrDefault gives null when nothing matches.
            var setStat =
                EntityProfilesDb.GetProfiles<StatProfileBase>().FirstOrDefault(x =>
                    x.Stat.StatModelProperty.First == statModifier.Index);

            if (setStat != null)
            {
                icon.sprite = setStat.GetSprite(SpriteUsageTypes.StoreUI);
                name.text = setStat.GetLocalizedName();
                amount.text = String.Format("+ {0}", valueText);
            }
            else
            {
                // On a missing profile, the icon, name and amount keep their previous contents,
                // and the comparison below still runs.
                Debug.LogError(String.Format("Stat profile with type : {0} no found in bd.",statModifier.Index));
            }

            if (comparedItem != null && showComparedValues)
            {
                // The compared item is checked for a modifier on the same stat index; if it has
                // none, the container is hidden and Init returns early.
                var comparedStatModifier =
                    comparedItem.Item.StatModifiers.Find(x => x.Index == statModifier.Index);

                if (comparedStatModifier == null)
                {
                    compareContainer.gameObject.SetActive(false);
                    return;
                }

                isPercent = comparedStatModifier.First == StatModifierType.None ||
                            comparedStatModifier.First == StatModifierType.AbsoluteTotal;
                var compareValue = comparedSlot.First.GetStatCurrentValue(comparedStatModifier.Second,
                    comparedSlot.First.Second.Index, isPercent);

                // p starts from the same base value as k, so p - k reflects only the two
                // modifiers.
                var p = playerStats.BaseValue;
                if (comparedStatModifier.First == StatModifierType.PercentBase || comparedStatModifier.First == StatModifierType.PercentTotal)
                {
                    p *= (1 + compareValue);
                }
                else
                {
                    p += compareValue;
                }

                // With k = 230 and p = 220, the container and down icon show and the text reads
                // "-10" in downColor. When p equals k, the container and both icons are hidden.
                compareContainer.gameObject.SetActive(Mathf.Abs(p - k) > 0);
                compareUpIcon.gameObject.SetActive(p > k);
                compareDownIcon.gameObject.SetActive(p < k);

                string color = "FFFFFFFF";
                string operation = "+";
                if (p > k)
                {
                    color = ColorUtility.ToHtmlStringRGBA(upColor);
                    operation = "+";
                }
                else
                {
                    color = ColorUtility.ToHtmlStringRGBA(downColor);
                    operation = "-";
                }

                // This uses a rich-text color tag, and {2:0} rounds the absolute difference to a
                // whole number.
                compareValueText.text =
                    String.Format("<color=#{0}>{1}{2:0}</color>", color, operation, Mathf.Abs(p - k));
            }
            else
            {
                // Also reached when showComparedValues is false, even if a compared item exists.
                compareContainer.gameObject.SetActive(false);
            }
        }
    }
}
