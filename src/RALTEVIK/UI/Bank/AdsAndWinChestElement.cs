/*
 * Extends the chest element with two ways to open it: spending five counted wins, or watching a
 * rewarded video once its cooldown runs out. Init loads the remaining cooldown and redraws at
 * once. Each UpdateUi call counts the cooldown down by the given delta and refreshes the timer,
 * the buttons and the win progress.
 */
using PrilaVo;
using PrilaVo.Framework.Systems;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI.Bank
{
    public class AdsAndWinChestElement : ChestsElement
    {
        public const int winsForOpen = 5;
        
        [SerializeField]
        private Button openForWinsButton;
        [SerializeField]
        private Button openForAdsButton;        

        [SerializeField]
        private GameObject timerPanel;
        [SerializeField]
        private GameObject adsReadyPanel;
        [SerializeField]
        private Text timerText;

        [SerializeField]
        private Slider progressSlider;
        [SerializeField]
        private Text progressText;

        /// <summary>
        /// Remaining ad cooldown in seconds. At or below zero, the ad button is usable.
        /// </summary>
        private double currentElapsedTime;

        private int WinCount { get { return PlayerDataManager.WinCountForChests; } }

        protected override void Awake()
        {
            base.Awake();

            openForWinsButton.onClick.AddListener(OpenButton_OnClick);
            openForAdsButton.onClick.AddListener(OpenForAdsButton_OnClick);
        }

        public override void Init()
        {
            base.Init();
            currentElapsedTime = PlayerDataManager.GetOpenChestElapsedTime(profile);

            // A zero delta redraws without advancing the countdown.
            UpdateUi(0.0f);
        }

        protected override void UpdateUi(float deltaTime)
        {
            base.UpdateUi(deltaTime);

            UpdateOpenForAdsButton(deltaTime);
            UpdateOpenForWinsButton();
            UpdateWinCounter();
        }

        private void UpdateOpenForAdsButton(float deltaTime)
        {
            if (currentElapsedTime > 0)
            {
                currentElapsedTime -= deltaTime;

                timerPanel.SetActive(true);
                adsReadyPanel.SetActive(false);

                TimeSpan timeSpan = TimeSpan.FromSeconds(currentElapsedTime);

                // Example: 3725 seconds shows as 01:02:05.
                timerText.text = string.Format("{0:00}:{1:00}:{2:00}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else
            {
                timerPanel.SetActive(false);
                adsReadyPanel.SetActive(true);
            }

            openForAdsButton.interactable = currentElapsedTime <= 0;
        }

        private void UpdateOpenForWinsButton()
        {
            // The win button appears only once at least winsForOpen wins are stored.
            openForWinsButton.gameObject.SetActive(WinCount >= winsForOpen);
        }

        private void UpdateWinCounter()
        {
            // Example: 3 wins set the slider to 0.6 and the text to 3/5.
            progressSlider.value = (float)WinCount / winsForOpen;
            progressText.text = string.Format("{0}/{1}", WinCount.ToString(), winsForOpen.ToString());
        }

        private void OpenButton_OnClick()
        {
            // Only five wins are spent, so any surplus carries over: 7 wins leave 2.
            PlayerDataManager.WinCountForChests -= winsForOpen;
            OpenChest();
            PlayerDataManager.Save();
        }

        private void OpenForAdsButton_OnClick()
        {
            // When no rewarded video is ready, the click does nothing.
            if (AdvertisingManager.Instance.IsReadyRewardedVideo(AdvertisingManager.UnityPlacementIDs.rewardedVideo))
            {
                AdvertisingManager.Instance.ShowRewardedVideo(OnCompleteAds, AdvertisingManager.UnityPlacementIDs.rewardedVideo);
            }
        }

        private void OnCompleteAds()
        {
            OpenChestForAds();
        }

        private void OpenChestForAds()
        {
            // This runs only after the video completes. The open time is recorded before the chest
            // opens, and the data is then saved.
            PlayerDataManager.SetOpenChestTime(profile, false);
            OpenChest();
            PlayerDataManager.Save();
			
        }
    }
}
