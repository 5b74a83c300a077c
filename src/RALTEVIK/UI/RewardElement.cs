/*
 * Shows a single reward entry in one of two modes. Init fills the icon, the amount and a localized
 * name from the reward's entity profile. For equipment it also fills the rarity frame, the level
 * text and the progress bar from the player's inventory slot. InitAdsReward stores the reward and
 * shows the watch-ad buttons instead. When a rewarded video has played, its callback AddReward
 * grants the stored reward, runs Init to show it and may start FusionAnimation.
 * inventorySlotProperty is state shared between them: Init writes it and FusionAnimation reads it,
 * so Init must run before the animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using raltevik.ui;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Project.Features.Stats.Data.Leveling;
using PrilaVo;
using PrilaVo.Framework.Systems;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.UI;
namespace RALTEVIK.UI
{
    public class RewardElement : MonoBehaviour
    {
        [SerializeField] private Image _icon;
        [SerializeField] private Image rarityImage;
        [SerializeField] private Text countText;
        [SerializeField] private Image itemBack;
        [SerializeField] private Image adsIcon;
        [SerializeField] private Slider progressSlider;
        [SerializeField] private Text itemLevelText;
        [SerializeField] private Text adsText;
        [SerializeField] private List<Button> watchAdsButton = new List<Button>();
        [SerializeField] private Text nameReward;
        /// <summary>
        /// Assigned by Init only in its equipment branch; FusionAnimation reads it to rebuild the
        /// level state.
        /// </summary>
        private InventorySlotProperty inventorySlotProperty;
        /// <summary>
        /// Set by InitAdsReward and granted by AddReward once a video completes; AddReward does
        /// nothing while it is null.
        /// </summary>
        private Reward              adsReward;

        /// <summary>
        /// Shows the element in normal mode; showItemsAmount decides whether the amount stays
        /// visible for equipment, while other rewards always show it.
        /// </summary>
        public void Init(Reward reward, bool showItemsAmount = false)
        {
            gameObject.SetActive(true);

            if (itemBack != null)
            {
                itemBack.gameObject.SetActive(true);
            }

            // Hides the ad widgets, because the same element may have been shown in ad mode by
            // InitAdsReward before.
            foreach (var button in watchAdsButton)
            {
                button.gameObject.SetActive(false);
            }

            if (adsText != null)
            {
                adsText.gameObject.SetActive(false);
            }

            if (adsIcon)
            {
                adsIcon.gameObject.SetActive(false);
            }

            if (countText != null)
            {
                // "N0" gives group separators and no decimals in the current culture, e.g. 12345
                // becomes 12,345 in an English culture.
                countText.text = reward.Amount.ToString("N0");
            }

            var entityRealInGame = EntityProfilesDb.GetProfile(reward.EntityId);

            if (nameReward)
            {
                // Starts with the reward's own localized name; GetNameOfItem then overwrites it
                // for weapons, shields and suits, and leaves it as is when the profile is null.
                nameReward.text = LocalizationUtility.GetText(reward.GetName());
                GetNameOfItem(entityRealInGame, nameReward);
            }

            // Looks the profile up again and reads its store sprite through an EntityProfileInGame
            // cast.
            _icon.sprite = (EntityProfilesDb.GetProfile(reward.EntityId) as EntityProfileInGame)
                .GetSprite(SpriteUsageTypes.StoreUI);
            if (entityRealInGame is EquipmentProfileBase itemProfileBase)
            {
                inventorySlotProperty =
                    PlayerDataManager.GetPlayerAvatar().GetInventorySlot(itemProfileBase);
                if (rarityImage)
                {
                    rarityImage.gameObject.SetActive(true);
                }

                // The grade profiles are read in database order and the item's rarity value is
                // used as an index, so rarity 2 picks the third GradeProfile.
                var reactRarity = EntityProfilesDb.GetProfiles<GradeProfile>().ToArray();
                if (inventorySlotProperty != null && rarityImage)
                {
                    rarityImage.sprite = reactRarity[itemProfileBase.Item.Fusion.Rarity]
                        .GetSprite(SpriteUsageTypes.StoreUI);
                }

                if (!showItemsAmount && countText != null)
                {
                    countText.gameObject.SetActive(false);
                }

                if (inventorySlotProperty != null)
                {
                    if (itemLevelText)
                    {
                        itemLevelText.gameObject.SetActive(true);
                        // Shows the Index of the slot's First.Second as the item level.
                        itemLevelText.text = inventorySlotProperty.First.Second.Index.ToString();
                    }

                    if (progressSlider)
                    {
                        progressSlider.gameObject.SetActive(true);
                        // The bar shows First over Second of the same object, e.g. 30 over 120
                        // gives a value of 0.25.
                        progressSlider.value = (float) inventorySlotProperty.First.Second.First /
                                               inventorySlotProperty.First.Second.Second;
                    }
                }
            }
            else
            {
                // Rewards that are not equipment hide all the equipment widgets and always show
                // the amount.
                if (rarityImage)
                {
                    rarityImage.gameObject.SetActive(false);
                }

                if (progressSlider)
                {
                    progressSlider.gameObject.SetActive(false);
                }

                if (itemLevelText)
                {
                    itemLevelText.gameObject.SetActive(false);
                }

                if (countText)
                {
                    countText.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Replaces the text with a localized type name found by substring in the profile name. The
        /// checks are separate ifs, so when a name holds several keys the last one checked wins: a
        /// name containing both "Axe" and "Spear" gets the Spear text. When no key matches, the
        /// text is left as it was.
        /// </summary>
        public void GetNameOfItem(EntityProfileBase profile, Text itemName)
        {
            if (profile == null)
            {
                return;
            }

            if (profile is WeaponProfileBase)
            {
                if (profile.Name.Contains("Pugio"))
                {
                    itemName.text = LocalizationUtility.GetText("Pugio@WeaponNames@UIText");
                }

                if (profile.Name.Contains("Gladius"))
                {
                    itemName.text = LocalizationUtility.GetText("Gladius@WeaponNames@UIText");
                }

                if (profile.Name.Contains("Spata"))
                {
                    itemName.text = LocalizationUtility.GetText("Spata@WeaponNames@UIText");
                }

                if (profile.Name.Contains("Scramasaks"))
                {
                    itemName.text = LocalizationUtility.GetText("Skramasaks@WeaponNames@UIText");
                }

                if (profile.Name.Contains("Ksifos"))
                {
                    itemName.text = LocalizationUtility.GetText("Ksifos@WeaponNames@UIText");
                }

                if (profile.Name.Contains("Kopis"))
                {
                    itemName.text = LocalizationUtility.GetText("Kopis@WeaponNames@UIText");
                }

                if (profile.Name.Contains("Axe"))
                {
                    itemName.text = LocalizationUtility.GetText("Axe@WeaponNames@UIText");
                }

                if (profile.Name.Contains("Spear"))
                {
                    itemName.text = LocalizationUtility.GetText("Spear@WeaponNames@UIText");
                }
            }

            if (profile is ShieldProfileBase)
            {
                if (profile.Name.Contains("Buckler"))
                {
                    itemName.text = LocalizationUtility.GetText("Buckler@ShieldNames@UIText");
                }

                if (profile.Name.Contains("Goplon"))
                {
                    itemName.text = LocalizationUtility.GetText("Goplon@ShieldNames@UIText");
                }

                if (profile.Name.Contains("Tower"))
                {
                    itemName.text = LocalizationUtility.GetText("Tower@ShieldNames@UIText");
                }

                if (profile.Name.Contains("Scutum"))
                {
                    itemName.text = LocalizationUtility.GetText("Scutum@ShieldNames@UIText");
                }
            }

            // The category is read through an ArmorProfileBase cast; a category other than the
            // three listed leaves the text unchanged.
            if (profile is SuitProfileBase)
            {
                var armor = profile as ArmorProfileBase;
                if (armor.Armor.Category == ArmorCategories.Light)
                {
                    itemName.text = LocalizationUtility.GetText("Light@ArmorNames@UIText");
                }

                if (armor.Armor.Category == ArmorCategories.Medium)
                {
                    itemName.text = LocalizationUtility.GetText("Medium@ArmorNames@UIText");
                }

                if (armor.Armor.Category == ArmorCategories.Heavy)
                {
                    itemName.text = LocalizationUtility.GetText("Heavy@ArmorNames@UIText");
                }
            }
        }

        /// <summary>
        /// Switches the element to ad mode. It hides the item frame and all the level and amount
        /// widgets, shows the ad buttons, text and icon, and keeps the reward for AddReward.
        /// </summary>
        public void InitAdsReward(Reward reward)
        {
            gameObject.SetActive(true);
            adsReward = reward;

            if (itemBack != null)
            {
                itemBack.gameObject.SetActive(false);
            }

            foreach (var button in watchAdsButton)
            {
                button.gameObject.SetActive(true);
                // Each ad button calls WatchAdsAndGetReward.
                button.onClick.AddListener(WatchAdsAndGetReward);
            }

            if (adsText != null)
            {
                adsText.gameObject.SetActive(true);
            }

            if (adsIcon)
            {
                adsIcon.gameObject.SetActive(true);
            }

            if (rarityImage)
            {
                rarityImage.gameObject.SetActive(false);
            }

            if (progressSlider)
            {
                progressSlider.gameObject.SetActive(false);
            }

            if (itemLevelText)
            {
                itemLevelText.gameObject.SetActive(false);
            }

            if (countText)
            {
                countText.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Plays the video only when the rewardedVideo placement is ready; otherwise the click does
        /// nothing. AddReward is passed as the completion callback.
        /// </summary>
        private void WatchAdsAndGetReward()
        {
            if (AdvertisingManager.Instance.IsReadyRewardedVideo(AdvertisingManager.UnityPlacementIDs.rewardedVideo))
            {
                AdvertisingManager.Instance.ShowRewardedVideo(AddReward, AdvertisingManager.UnityPlacementIDs.extraWinReward);
            }
        }

        private void AddReward()
        {
            if (adsReward == null)
            {
                return;
            }

            PlayerDataManager.GetPlayerAvatar().AddReward(adsReward);
            // Running Init again leaves ad mode and refreshes inventorySlotProperty after the add,
            // so the animation reads the updated slot.
            Init(adsReward);

            var entityRealInGame = EntityProfilesDb.GetProfile(adsReward.EntityId);
            if (entityRealInGame is EquipmentProfileBase profile)
            {
                var info = PlayerDataManager.GetPlayerAvatar().GetInventorySlot(profile);
                // The animation runs only when the slot holds more than one item, i.e. there are
                // extra copies to fuse.
                if (info.Second > 1)
                {
                    StartCoroutine(FusionAnimation());
                }
            }
        }

        /// <summary>
        /// Rebuilds a LevelBase from the stored slot (level Index, experience First) and shows that
        /// start state. When the slot holds extra copies, it pulses, adds FusionExp for each extra
        /// copy and then fills the bar once for each level gained before filling it to the final
        /// fraction. For example, FusionExp 50 with Second 3 gives itemsCount 2 and 100 added
        /// experience.
        /// </summary>
        public IEnumerator FusionAnimation()
        {
            if (inventorySlotProperty == null)
            {
                yield break;
            }

            var leveling = inventorySlotProperty.First.Second;
            var itemProfile = inventorySlotProperty.First.GetItemProfile();
            var levelProfile = EntityProfilesDb.GetProfile(itemProfile.Item.Fusion.TierUpgradesProfile) as LevelProfileBase;
            var currentLevel = new LevelBase();
            currentLevel.Init(levelProfile);
            currentLevel.SetLevelCurrent(leveling.Index);
            currentLevel.SetExperienceCurrent(leveling.First);
            currentLevel.SetExperienceRequired(levelProfile.GetExpRequiredForLevel(leveling.Index));

            
            progressSlider.value = (float) currentLevel.ExperienceCurrent / currentLevel.ExperienceRequired;
            itemLevelText.text = currentLevel.LevelCurrentValue.ToString();
            var itemsCount = inventorySlotProperty.Second - 1;
            if (itemsCount > 0)
            {
                var time = Time.time + 0.5f;
                while (Time.time < time)
                {
                    // Each frame sets the scale one step from Vector3.one toward 1.2 times, with a
                    // step length of 0.5 times deltaTime. The scale therefore stays just above one
                    // and does not grow over the half second.
                    transform.localScale = Vector3.MoveTowards(Vector3.one, Vector3.one * 1.2f, 0.5f * Time.deltaTime);
                    yield return new WaitForEndOfFrame();
                }

                var expCount = itemProfile.Item.Fusion.FusionExp;
                var previousLevel = currentLevel.LevelCurrentValue;
                currentLevel.ModifyExp(expCount * itemsCount);
                var newLevelSliderValue = (float) currentLevel.ExperienceCurrent / currentLevel.ExperienceRequired;

                // The number of levels ModifyExp crossed; each one gets a full-bar fill followed
                // by a reset to zero.
                var gainedLevels = currentLevel.LevelCurrentValue - previousLevel;
                if (gainedLevels > 0)
                {
                    for (var i = 0; i < gainedLevels; i++)
                    {
                        while (progressSlider.value < 0.99f)
                        {
                            progressSlider.value = Mathf.MoveTowards(progressSlider.value, 1, 0.3f * Time.deltaTime);
                            yield return new WaitForEndOfFrame();
                        }

                        progressSlider.value = 0;
                        // The text shows the level currentLevel holds after ModifyExp.
                        itemLevelText.text = currentLevel.LevelCurrentValue.ToString();
                    }
                }

                // Fills up to the final fraction; when that fraction is at or below the current
                // bar value the loop is skipped.
                while (progressSlider.value < newLevelSliderValue)
                {
                    progressSlider.value =
                        Mathf.MoveTowards(progressSlider.value, newLevelSliderValue, 0.3f * Time.deltaTime);
                    yield return new WaitForEndOfFrame();
                }

                time = Time.time + 0.3f;
                while (Time.time < time)
                {
                    transform.localScale = Vector3.MoveTowards(Vector3.one, Vector3.one * 2, 0.5f * Time.deltaTime);
                    yield return new WaitForEndOfFrame();
                }

                // Restores the normal scale after the pulses.
                transform.localScale = Vector3.one;
            }

            yield return null;
        }
    }
}
