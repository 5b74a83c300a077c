/*
 * Sets up the defeat screen each time it is enabled. While the battle can still be continued and
 * the mode isn't PvP, it shows the defeat texts, the map button and the revive buttons; otherwise
 * it hides them all and opens the special pack panel. It listens to both ReviveBtn components and
 * counts revives per battle controller: an ad revive hides the ad button for the rest of that
 * battle, and each gold revive doubles the next gold price.
 */
using RALTEVIK.UI;
using TPC_Controller;
using UnityEngine;
using UnityEngine.UI;
using PeldaTia;
using PeldaTia.Core;
using BattleGenerator;
using static BattleGenerator.GG2WaveSpawner;

public class RiviveUIElementsController : MonoBehaviour
{
    [SerializeField] private Text          defeatDescriptionText;
    [SerializeField] private ReviveBtn     adsReviveElement;
    [SerializeField] private ReviveBtn     goldReviveElement;
    [SerializeField] private Text          headerPanel;
    [SerializeField] private Button        toMapButton;

    [SerializeField] private int           baseGoldResurrectCost = 25;
    private BattleGenerator.GG2BaseBattleController lastBattleController;
    private bool revivedForAds;
    private int revivedForGoldAmount;



    private void Awake()
    {
        adsReviveElement.OnResurrect += OnResurrectClick;
        goldReviveElement.OnResurrect += OnResurrectClick;
    }

    private void OnResurrectClick(ReviveBtn reviveBtn)
    {
        if (reviveBtn == adsReviveElement)
        {
            OnAdsResurrectClick();
        }

        if (reviveBtn == goldReviveElement)
        {
            OnGoldResurrectClick();
        }
    }

    private void OnDestroy()
    {
        adsReviveElement.OnResurrect -= OnResurrectClick;
        goldReviveElement.OnResurrect -= OnResurrectClick;
    }

    private void OnEnable()
    {
        // A battle with a Duration of 0 or less counts as untimed, so revives stay on offer; a
        // timed battle offers them only while Timer is below Duration.
        bool isShowResurrectBtn = (CurrentBattleController.Duration <= 0 || CurrentBattleController.Timer < CurrentBattleController.Duration) && !(GG2WaveSpawner.ArenaMode == PeldaTia.ArenaMode.PvP);

        if (isShowResurrectBtn) 
        {
            Init();
            return;
        }

        adsReviveElement.gameObject.SetActive(false);
        goldReviveElement.gameObject.SetActive(false);
        defeatDescriptionText.gameObject.SetActive(false);
        headerPanel.gameObject.SetActive(false);
        toMapButton.gameObject.SetActive(false);
        OpenSpecPackPanel();
    }


    private void Init()
    {
        defeatDescriptionText.gameObject.SetActive(true);
        headerPanel.gameObject.SetActive(true);
        toMapButton.gameObject.SetActive(true);

        // The counters are kept per battle, so a new controller instance resets them.
        if (CurrentBattleController != lastBattleController)
        {
            revivedForAds = false;
            revivedForGoldAmount = 0;
            lastBattleController = CurrentBattleController;
        }

        bool showAdsBtn = !revivedForAds && PrilaVo.AdvertisingManager.Instance.IsReadyRewardedVideo(PrilaVo.AdvertisingManager.UnityPlacementIDs.rewardedVideo);
        adsReviveElement.gameObject.SetActive(showAdsBtn);

        // Doubles with each paid revive: with the base of 25, the first costs 25, the second 50
        // and the third 100.
        float newGoldCost = baseGoldResurrectCost * Mathf.Pow(2, revivedForGoldAmount);
        goldReviveElement.gameObject.SetActive(true);
        goldReviveElement.Init((int)newGoldCost);
    }

    private void OnAdsResurrectClick()
    {
        revivedForAds = true;
    }

    private void OnGoldResurrectClick()
    {
        revivedForGoldAmount++;
    }

    private void OpenSpecPackPanel()
    {
        // The panel's callback starts an asynchronous scene load, which leaves the defeat screen.
        PeldaTia.Features.UI.UIController.ShowSpecialPackPanel(OnClick, StarterPackTrigger.LosePvp);

        void OnClick()
        {
            AsynchSceneLoader.StartLoadScene(2, 1f);
        }
    }
}
