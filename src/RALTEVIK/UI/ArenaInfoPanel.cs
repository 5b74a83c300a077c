/*
 * Fills the pre-battle arena panel from the arena the static battle generator currently holds. It
 * sets the localized name with its skin and the preview sprite. It builds a mode line from the
 * arena mode and wave count, and shows one skull image per rarity point. It ends by rebuilding the
 * list of possible rewards. Init must be called after the generator's current arena is set.
 */
using System.Collections.Generic;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles.WorldMap;
using PeldaTia.Framework.Data.Properties.WorldMap;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class ArenaInfoPanel : MonoBehaviour
    {
        [SerializeField]
        private Text arenaName;

        [SerializeField]
        private UISkinText arenaNameSkin;
        
        

        [SerializeField]
        private Text modeTextField;
        [SerializeField]
        private Text modeDescriptionTextField;
        [SerializeField]
        private Image arenaPreview;

        [SerializeField]
        private RectTransform rewardsContainer;
        [SerializeField]
        private RewardElement rewardElementPrefab;

        /// <summary>
        /// These images are shown in order up to the arena's rarity, and the rest are hidden.
        /// </summary>
        [SerializeField]
        private List<Image> scullImages = new List<Image>();

        public void Init()
        {
            var arenaProfile = BattleGenerator.StaticBattleGenerator.CurrentArena;
            arenaName.text = arenaProfile.GetLocalizedName();
            // The skin is applied after the name text is set.
            arenaNameSkin.OnSkinUI();
            arenaPreview.sprite = BattleGenerator.StaticBattleGenerator.CurrentArena.GetSprite(PeldaTia.Framework.Data.Properties.SpriteUsageTypes.CombatUI);

            ModesComponent mode = PlayerDataManager.GetCurrentArenaMode(BattleGenerator.StaticBattleGenerator.CurrentArena);
            // An arena with no mode component is treated as Normal.
            ArenaMode battleMode = ArenaMode.Normal;
            if (mode != null)
            {
                battleMode = mode.Mode;
            }

            // The wave count depends on the level of player avatar 0, so the same arena can show
            // different counts.
            int wavesCount = BattleGenerator.StaticBattleGenerator.CurrentArena.GetWaves(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel()).Count;

            // Mode names are appended directly after the "Mode" label, whose term ends with its separator. An
            // unlisted mode adds no name and leaves the description unchanged.
            string modeText = string.Format("{0}", LocalizationUtility.GetText("Mode@UIText"));
            switch (battleMode)
            {
                case ArenaMode.Normal:
                    modeText += LocalizationUtility.GetText("Normal@Modes");
                    modeDescriptionTextField.text = LocalizationUtility.GetText("NormalDescr@Modes");
                    break;
                case ArenaMode.Master:
                    modeText += LocalizationUtility.GetText("Master@Modes");
                    modeDescriptionTextField.text = LocalizationUtility.GetText("MasterDescr@Modes");
                    break;
                case ArenaMode.Killer:
                    modeText += LocalizationUtility.GetText("Killer@Modes");
                    modeDescriptionTextField.text = LocalizationUtility.GetText("KillerDescr@Modes");
                    break;
                case ArenaMode.Resistance:
                    modeText += LocalizationUtility.GetText("Resistance@Modes");
                    modeDescriptionTextField.text = LocalizationUtility.GetText("ResistanceDescr@Modes");
                    break;
                case ArenaMode.Survivor:
                    modeText += LocalizationUtility.GetText("Survival@Modes");
                    modeDescriptionTextField.text = LocalizationUtility.GetText("SurvivalDescr@Modes");
                    break;
                case ArenaMode.PvP:
                    modeText += LocalizationUtility.GetText("PvP@Modes");
                    modeDescriptionTextField.text = LocalizationUtility.GetText("PvPDescr@Modes");
                    break;
            }

            // A count of 1 is appended in parentheses with the Wave term. Counts of 2 to 5 are
            // appended without parentheses using the Waves_ru term, and counts above 5 use the
            // Waves term. Zero adds nothing. Example: 7 waves appends a space, 7, a space and the
            // Waves text.
            if (wavesCount == 1)
            {
                modeText += string.Format(" ({0} {1})", wavesCount, LocalizationUtility.GetText("Wave@UIText"));
            }
            
            if (wavesCount > 1 && wavesCount <= 5)
            {
                modeText += string.Format(" {0} {1}", wavesCount, LocalizationUtility.GetText("Waves_ru@UIText"));
            }

            if (wavesCount > 5)
            {
                modeText += string.Format(" {0} {1}", wavesCount, LocalizationUtility.GetText("Waves@UIText"));
            }

            modeTextField.text = modeText;

            // Example: rarity 3 activates the first three skull images and hides the rest.
            for (int i = 0; i < scullImages.Count; i++)
            {
                scullImages[i].gameObject.SetActive(i< BattleGenerator.StaticBattleGenerator.CurrentArena.Model.Rarity);
            }

            ShowPossibleRewards();
        }
        
        private void ShowPossibleRewards()
        {
            // The old reward elements are collected before any new ones are instantiated, and
            // Unity defers Destroy to the end of the frame, so only the previous set is removed.
            ArenaProfileBase arenaProfile = BattleGenerator.StaticBattleGenerator.CurrentArena;

            //Delete all old rewards
            foreach (RewardElement reward in GetComponentsInChildren<RewardElement>()) { Destroy(reward.gameObject); }
            List<Reward> rewards = PlayerDataManager.GetPossibleArenaRewards((arenaProfile));

            foreach (Reward reward in rewards)
            {
                // Each possible reward gets one prefab instance, parented to rewardsContainer and
                // initialised with that reward.
                RewardElement instance = Instantiate(rewardElementPrefab, rewardsContainer).GetComponent<RewardElement>();
                instance.Init(reward,true);
            }
        }
    }
}
