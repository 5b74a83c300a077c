/*
 * Displays one reward in a slot. FindProperties wires the widget's parts from a fixed child
 * layout. HandleLayers hides the info layers and buttons, then shows the set for the current
 * content type. Init maps a reward to that type and fills the icon and amount; for equipment the
 * player owns, it also fills the rarity, level and experience bar. FusionAnimation is a coroutine
 * meant to run after Init; it fills the experience bar for the extra copies held in the owned slot
 * and pulses the widget, working only on a local copy of the leveling state.
 */
using System;
using System.Collections;
using System.Linq;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Stats.Data.Leveling;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    [DisallowMultipleComponent]
    public class InfoSlotWidget : MonoBehaviour
    {
        /// <summary>
        /// Serialized so HandleLayers can be previewed from the context menu; Init overwrites it
        /// from the reward.
        /// </summary>
        [Header("")]
        [SerializeField] private SlotContentTypes rewardType;
        
        [Header("Groups:")]
        [SerializeField] private CanvasGroup sticker;
        [SerializeField] private CanvasGroup content;
        [SerializeField] private CanvasGroup footer;
        
        [Header("Layers:")]
        [SerializeField] private CanvasGroup generalLayer;
        [SerializeField] private CanvasGroup currencyLayer;
        [SerializeField] private CanvasGroup itemLayer;
        [SerializeField] private CanvasGroup chestsLayer;
        [SerializeField] private CanvasGroup totemsLayer;
        [SerializeField] private CanvasGroup marathonLayer;
        [SerializeField] private CanvasGroup inAppLayer;
        
        [Header("Elements:")]
        [SerializeField] private Image rewardIcon;
        [SerializeField] private Image rarityIcon;
        [SerializeField] private Slider itemExp;
        [SerializeField] private Text currencyAmount;
        [SerializeField] private Text totemsCount;
        [SerializeField] private Text itemLevel;
        
        [Header("Buttons")]
        [SerializeField] private Button description;
        [SerializeField] private Button chestOpening;
        [SerializeField] private Button chestForceOpening;
        [SerializeField] private Button totemBuying;
        [SerializeField] private Button totemUsing;
        [SerializeField] private Button inAppBuying;

        /// <summary>
        /// Set by Init for equipment rewards and read by FusionAnimation, which stops at once while
        /// it is null.
        /// </summary>
        private InventorySlotProperty inventorySlotProperty;

        private void OnEnable()
        {
            
        }
        
        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset, and it runs the
        /// same wiring as OnValidate.
        /// </summary>
        private void Reset()
        {
            OnValidate();
        }

        private void OnValidate()
        {
            FindProperties();
        }

        private void Awake()
        {
            FindProperties();
        }

        /// <summary>
        /// Only empty fields are filled, so references set in the inspector stay. The lookup
        /// assumes the root children sticker, content and footer in that order. Under content it
        /// expects seven layers, from general to in-app; under footer it expects the opening, force
        /// opening, totem buying, totem using and in-app buying buttons. A layout with fewer
        /// children makes GetChild fail.
        /// </summary>
        [ContextMenu("Find all elements")]
        public void FindProperties()
        {
            if (!sticker) sticker = transform.GetChild(0).GetComponent<CanvasGroup>();
            if (!content) content = transform.GetChild(1).GetComponent<CanvasGroup>();
            if (!footer) footer = transform.GetChild(2).GetComponent<CanvasGroup>();
            
            // Layers are read from content, so content must be found first; likewise the elements
            // below depend on the layers found here.
            if (!generalLayer) generalLayer = content.transform.GetChild(0).GetComponent<CanvasGroup>();
            if (!currencyLayer) currencyLayer = content.transform.GetChild(1).GetComponent<CanvasGroup>();
            if (!itemLayer) itemLayer = content.transform.GetChild(2).GetComponent<CanvasGroup>();
            if (!chestsLayer) chestsLayer = content.transform.GetChild(3).GetComponent<CanvasGroup>();
            if (!totemsLayer) totemsLayer = content.transform.GetChild(4).GetComponent<CanvasGroup>();
            if (!marathonLayer) marathonLayer = content.transform.GetChild(5).GetComponent<CanvasGroup>();
            if (!inAppLayer) inAppLayer = content.transform.GetChild(6).GetComponent<CanvasGroup>();
            
            if (!rewardIcon) rewardIcon = generalLayer.transform.GetChild(0).GetComponent<Image>();
            if (!rarityIcon) rarityIcon = generalLayer.transform.GetChild(1).GetComponent<Image>();
            if (!itemExp) itemExp = itemLayer.transform.GetChild(0).GetComponent<Slider>();
            if (!currencyAmount) currencyAmount = currencyLayer.transform.GetChild(0).GetComponent<Text>();
            // The totem count text sits one level deeper, under the first child of the totems
            // layer.
            if (!totemsCount) totemsCount = totemsLayer.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>();
            if (!itemLevel) itemLevel = itemLayer.transform.GetChild(1).GetComponent<Text>();

            // The description button is the general layer itself, not one of its children.
            if (!description) description = generalLayer.GetComponent<Button>();
            if (!chestOpening) chestOpening = footer.transform.GetChild(0).GetComponent<Button>();
            if (!chestForceOpening) chestForceOpening = footer.transform.GetChild(1).GetComponent<Button>();
            if (!totemBuying) totemBuying = footer.transform.GetChild(2).GetComponent<Button>();
            if (!totemUsing) totemUsing = footer.transform.GetChild(3).GetComponent<Button>();
            if (!inAppBuying) inAppBuying = footer.transform.GetChild(4).GetComponent<Button>();
        }
        
        /// <summary>
        /// SwitchInfoLayersOff leaves the general layer alone, and the switch touches it only in
        /// the default case, so only the groups and buttons named for the current type are changed
        /// to shown.
        /// </summary>
        [ContextMenu("Handle info layers")]
        public void HandleLayers()
        {
            SwitchInfoLayersOff();
            SwitchButtonsOff();
            
            switch (rewardType)
            {
                // Currency shows just the amount layer, with no footer or buttons.
                case SlotContentTypes.Currency:
                    currencyLayer.SwitchCanvasGroup();
                    break;
                
                case SlotContentTypes.Item:
                    itemLayer.SwitchCanvasGroup();
                    // SwitchInfoLayersOff does not reset itemLevel or itemExp, so they are re-enabled
                    // here after Init may have hidden them.
                    itemLevel.gameObject.SetActive(true);
                    itemExp.gameObject.SetActive(true);
                    break;
                
                // Totem and chest slots open the footer and enable the description button plus
                // their own action button.
                case SlotContentTypes.Totem:
                    footer.SwitchCanvasGroup();
                    totemsLayer.SwitchCanvasGroup();
                    description.SwitchButton();
                    totemBuying.SwitchButton();
                    break;
                
                case SlotContentTypes.Chest:
                    footer.SwitchCanvasGroup();
                    chestsLayer.SwitchCanvasGroup();
                    description.SwitchButton();
                    chestOpening.SwitchButton();
                    break;
                
                // Marathon slots show no footer, only the description button.
                case SlotContentTypes.Marathon:
                    marathonLayer.SwitchCanvasGroup();
                    description.SwitchButton();
                    break;
                
                // In-app slots get a footer with the purchase button but no description button.
                case SlotContentTypes.InApp:
                    footer.SwitchCanvasGroup();
                    inAppLayer.SwitchCanvasGroup();
                    inAppBuying.SwitchButton();
                    break;
                
                default:
                    generalLayer.SwitchCanvasGroup();
                    break;
            }
        }
        
        private void SwitchInfoLayersOff()
        {
            sticker.SwitchCanvasGroup(false);
            footer.SwitchCanvasGroup(false);
            
            currencyLayer.SwitchCanvasGroup(false);
            itemLayer.SwitchCanvasGroup(false);
            chestsLayer.SwitchCanvasGroup(false);
            totemsLayer.SwitchCanvasGroup(false);
            marathonLayer.SwitchCanvasGroup(false);
            inAppLayer.SwitchCanvasGroup(false);
            
            // The rarity icon is hidden here and shown again only by Init for owned equipment.
            rarityIcon.gameObject.SetActive(false);
        }

        private void SwitchButtonsOff()
        {
            description.SwitchButton(false);
            chestOpening.SwitchButton(false);
            chestForceOpening.SwitchButton(false);
            totemBuying.SwitchButton(false);
            totemUsing.SwitchButton(false);
            inAppBuying.SwitchButton(false);
        }

        public void Init(Reward reward)
        {
            // Stat, Bonus and PlayerExp rewards use the Currency layout, an icon with an amount.
            switch (reward.Category)
            {
                case BonusCategories.Currency:
                    rewardType = SlotContentTypes.Currency;
                    break;
                
                case BonusCategories.Item:
                    rewardType = SlotContentTypes.Item;
                    break;
                
                case BonusCategories.Stat:
                    rewardType = SlotContentTypes.Currency;
                    break;
                
                case BonusCategories.Bonus:
                    rewardType = SlotContentTypes.Currency;
                    break;
                
                case BonusCategories.PlayerExp:
                    rewardType = SlotContentTypes.Currency;
                    break;
                
                default:
                    // Any other category throws before the layout changes.
                    throw new ArgumentOutOfRangeException();
            }
            
            // Layer visibility is set before the content, so the item branch below can adjust it
            // afterwards.
            HandleLayers();
            
            // N0 adds group separators and drops decimals, so 12500 becomes 12,500 in an English
            // culture.
            currencyAmount.text = reward.Amount.ToString("N0");
            currencyAmount.gameObject.SetActive(true);
            
            var foundedEntity = EntityProfilesDb.GetProfile(reward.EntityId);
            // The entity must be an EntityProfileInGame, and its store-UI sprite becomes the
            // reward icon.
            var foundedSprite = (foundedEntity as EntityProfileInGame).GetSprite(SpriteUsageTypes.StoreUI);
            rewardIcon.sprite = foundedSprite;

            if (rewardType == SlotContentTypes.Item)
            {
                // Only equipment is looked up in the player's inventory; other item profiles fall
                // through to the plain amount display below.
                if (foundedEntity is EquipmentProfileBase equipmentProfile)
                {
                    inventorySlotProperty = PrilaVo.Framework.Systems.PlayerDataManager.GetPlayerAvatar().GetInventorySlot(equipmentProfile);
                    
                    // Grade profiles are indexed by the item's Rarity, so their order from
                    // GetProfiles must match rarity values: rarity 2 uses the third grade profile.
                    var rarityIcons = EntityProfilesDb.GetProfiles<GradeProfile>().ToArray();

                    if (inventorySlotProperty != null)
                    {
                        rarityIcon.gameObject.SetActive(true);
                        rarityIcon.sprite = rarityIcons
                            [equipmentProfile.Item.Fusion.Rarity].GetSprite(SpriteUsageTypes.StoreUI);
                        
                        itemLevel.text = inventorySlotProperty.First.Second.Index.ToString();
                        
                        // The bar shows progress within the current level, so 30 of 120 experience
                        // gives 0.25.
                        itemExp.value =
                            (float)inventorySlotProperty.First.Second.First / inventorySlotProperty.First.Second.Second;

                        // An owned item shows its level instead of a count.
                        currencyAmount.gameObject.SetActive(false);
                    }
                    else
                    {
                        // When the equipment is not owned, the level is hidden and the amount
                        // layer is shown alongside the item layer.
                        itemLevel.gameObject.SetActive(false);
                        currencyLayer.SwitchCanvasGroup();
                    }
                }
                else
                {
                    // Non-equipment items hide all item progress parts and show only the amount.
                    rarityIcon.gameObject.SetActive(false);
                    itemExp.gameObject.SetActive(false);
                    itemLevel.gameObject.SetActive(false);
                    
                    currencyLayer.SwitchCanvasGroup();
                    currencyAmount.gameObject.SetActive(true);
                }
            }
        }

        public IEnumerator FusionAnimation()
        {
            // Needs Init to have found an owned equipment slot; otherwise the coroutine ends at
            // once.
            if (inventorySlotProperty == null) yield break;

            var leveling = inventorySlotProperty.First.Second; 
            var itemProfile = inventorySlotProperty.First.GetItemProfile();
            
            var levelProfile = EntityProfilesDb.GetProfile(itemProfile.Item.Fusion.TierUpgradesProfile) as LevelProfileBase;
            var levelBase = new LevelBase();
            
            levelBase.Init(levelProfile);
            
            levelBase.SetLevelCurrent(leveling.Index);
            levelBase.SetExperienceCurrent(leveling.First);
            levelBase.SetExperienceRequired(levelProfile.GetExpRequiredForLevel(leveling.Index));

            // The slider and level label are set to the stored state before anything animates.
            itemExp.value = (float)levelBase.ExperienceCurrent / levelBase.ExperienceRequired;
            itemLevel.text = levelBase.LevelCurrentValue.ToString();
            
            // The slot count includes the item itself, so only extra copies are fused: a count of
            // 4 gives 3.
            var itemsCount = inventorySlotProperty.Second - 1;

            if (itemsCount > 0)
            {
                // The first pulse lasts 0.5 seconds of game time.
                var time = Time.time + 0.5f;

                while (Time.time < time)
                {
                    transform.localScale =
                        Vector3.MoveTowards(Vector3.one, Vector3.one * 1.2f, 0.5f * Time.deltaTime);
                
                    yield return new WaitForEndOfFrame();
                }
                
                var expCount = itemProfile.Item.Fusion.FusionExp;
                
                var previousLevel = levelBase.LevelCurrentValue;
                // All copies are applied in one change, so 3 copies at FusionExp 20 add 60
                // experience.
                levelBase.ModifyExp(expCount * itemsCount);

                // The target fill is the progress within whichever level the experience ends in.
                var newLevelSliderValue = (float) levelBase.ExperienceCurrent / levelBase.ExperienceRequired;
                var gainedLevels = levelBase.LevelCurrentValue - previousLevel;

                if (gainedLevels > 0)
                {
                    // Each gained level fills the bar from its current value toward full at 0.3
                    // per second, stopping at 0.99, then empties it; a full bar from 0 takes about
                    // 3.3 seconds.
                    for (int i = 0; i < gainedLevels; i++)
                    {
                        while (itemExp.value < 0.99f)
                        {
                            itemExp.value = Mathf.MoveTowards(itemExp.value, 1, 0.3f * Time.deltaTime);
                        
                            yield return new WaitForEndOfFrame();
                        }

                        itemExp.value = 0;
                        itemLevel.text = levelBase.LevelCurrentValue.ToString();
                    }
                }
                
                // The last partial level then fills to the target; with no gained level and a
                // target at or below the current value, this loop is skipped.
                while (itemExp.value < newLevelSliderValue)
                {
                    itemExp.value = Mathf.MoveTowards(itemExp.value, newLevelSliderValue, 0.3f * Time.deltaTime);
                    
                    yield return new WaitForEndOfFrame();
                }

                // The second pulse lasts 0.3 seconds.
                time = Time.time + 0.3f;
                
                while (Time.time < time)
                {
                    transform.localScale =
                        Vector3.MoveTowards(Vector3.one, Vector3.one * 2, 0.5f * Time.deltaTime);
                
                    yield return new WaitForEndOfFrame();
                }
                
                // The scale is forced back to one so the widget ends at its normal size whatever
                // the pulses left.
                transform.localScale = Vector3.one;
            }
            
            yield return null;
        }
    }
}
