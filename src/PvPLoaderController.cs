/*
 * Runs the PvP pre-fight screen. It shows the player's card, finds and shows an opponent's card,
 * and enables the fight button once both unit profiles are present. StartRandomPvP or ChargeToPvP
 * set the mode and entries in static fields before switching to this screen, and OnEnable reads
 * them. In random mode the last opponent id saved in player data is reused until a fight starts;
 * otherwise a random opponent is requested. Rerolls paid with hard currency or a rewarded ad drop
 * the opponent and search again.
 */
using BattleGenerator;
using PrilaVo;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles.Units;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using gg.ui;

public class PvPLoaderController : MonoBehaviour {
  [SerializeField] private PvPCharacterSlot _playerSlot = null;
  [SerializeField] private PvPCharacterSlot _enemieSlot = null;
  [SerializeField] private GameObject _fightBtn = null;

  [SerializeField] private Button rerollForGoldButton;
  [SerializeField] private Button rerollForAdsButton;

  /// <summary>
  /// Static, so the static entry points can set them before the screen instance is enabled;
  /// OnDisable clears them.
  /// </summary>
  private static PlayerLeaderboardEntry _playerLeaderboardEntry = null;
  private static UnitProfileBase _playerUnitProfileBase;

  private static PlayerLeaderboardEntry _enemieLeaderboardEntry = null;
  private static UnitProfileBase _enemieUnitProfileBase;


  private enum Modes {
    randomPvP,
    chargePvP,
  }

  /// <summary>
  /// Not cleared on disable, so it keeps the mode of the last StartRandomPvP or ChargeToPvP call.
  /// The default is randomPvP.
  /// </summary>
  private static Modes _currentMode;

  private LoaderJob _loaderJob;

  private void Awake() {
    Init();
  }

  private void Init()
  {
    InitRerollButtons();
  }

  private void InitRerollButtons()
  {
    rerollForGoldButton.onClick.AddListener(SearchAgainForGold);
    rerollForAdsButton.onClick.AddListener(SearchAgainForAds);

  }

  private void SearchAgainForGold()
  {
    var currentHardCurrency = PlayerDataManager.GetCurrency(PeldaTia.Currency.Hard);
    // A reroll costs 15 hard currency; with less, the click does nothing.
    if (currentHardCurrency >= 15)
    {
      PlayerDataManager.RemoveCurrency(PeldaTia.Currency.Hard, 15);
      PlayerDataManager.Save();
      Reset();
    }
  }

  private void SearchAgainForAds()
  {
    AdvertisingManager.Instance.ShowRewardedVideo(() => 
    { 
      Reset();
      // Saves the time of the ad reroll; this value is not read here.
      PlayerDataManager.LastOpponentAdsRerollServerTime = PlayFabLogin.ServerDateTime;
      PlayerDataManager.Save();

      UpdateRerollButtons(_currentMode);
    }, PrilaVo.AdvertisingManager.UnityPlacementIDs.pvpOpponentChange);
  }

  private void OnEnable() {
    // A separate job for the player's own entry, so it is removed independently of the opponent
    // job.
    LoaderJob loaderJobPlayer = new LoaderJob(false, "", 10, "Error@UIText");
    LoaderScreenController.AddJob(loaderJobPlayer);

    PlayerDataPvPExtension.RequestPvPLeaderBoardPos((PlayerLeaderboardEntry loadedPlayer) => {
      _playerLeaderboardEntry = loadedPlayer;
      _playerUnitProfileBase = PlayerDataManager.GetPlayerAvatar(0);
      _playerSlot.Init(_playerLeaderboardEntry, _playerUnitProfileBase);
      LoaderScreenController.RemoveJob(loaderJobPlayer);
    });
    // Stays hidden until OnEnemieUnitLoaded finds both profiles.
    _fightBtn.SetActive(false);

    switch (_currentMode) {
      case Modes.randomPvP:
        _loaderJob = new LoaderJob(true, "SEARCHING...", 10, "Error@UIText");

        UpdateRerollButtons(_currentMode);

        // An empty saved id means there is no pending opponent, so a random one is requested.
        // Otherwise the same opponent is shown again, because the id is cleared only in Fight.
        if (string.IsNullOrEmpty(PlayerDataManager.LastRandomPvpOpponentId))
        {
          PlayerDataPvPExtension.RequestRandomPvPEnemie(OnEnemieLeadPosLoaded);
        }
        else
        {
          LoadPvpOpponent(PlayerDataManager.LastRandomPvpOpponentId);
        }
        break;

      case Modes.chargePvP:
        _loaderJob = new LoaderJob(true, "LOADING PvP...", 10, "Error@UIText");
        // Charge mode already has the opponent entry from ChargeToPvP, so it starts at half
        // progress and only fetches the unit profile.
        _loaderJob.Progress = 0.5f;

        UpdateRerollButtons(_currentMode);

        PlayerDataPvPExtension.RequestPvPUnitProfile(_enemieLeaderboardEntry.PlayFabId, OnEnemieUnitLoaded);
        break;

      default:
        break;
    }

    // Added after the switch so the job created by either branch is registered.
    LoaderScreenController.AddJob(_loaderJob);
  }

  private void UpdateRerollButtons(Modes pvpMode)
  {
    if(pvpMode == Modes.chargePvP)
    {
      rerollForAdsButton.gameObject.SetActive(false);
      rerollForGoldButton.gameObject.SetActive(false);
      return;
    }

    rerollForAdsButton.gameObject.SetActive(true);
    rerollForGoldButton.gameObject.SetActive(true);

  }

  private void OnDisable() {
    _playerLeaderboardEntry = null;
    _playerUnitProfileBase = null;
    _playerSlot.Clear();

    _enemieLeaderboardEntry = null;
    _enemieUnitProfileBase = null;
    _fightBtn.SetActive(false);
    _enemieSlot.Clear();

    LoaderScreenController.RemoveJob(_loaderJob);
  }

  /// <summary>
  /// Replaces the loader job, clears the opponent card and the fight button, and requests a new
  /// random opponent. OnEnemieLeadPosLoaded then overwrites the saved opponent id.
  /// </summary>
  private void Reset() {
    LoaderScreenController.RemoveJob(_loaderJob);
    _loaderJob = new LoaderJob(true, "SEARCHING...", 10, "Error@UIText");
    LoaderScreenController.AddJob(_loaderJob);

    _enemieLeaderboardEntry = null;
    _enemieUnitProfileBase = null;
    _fightBtn.SetActive(false);
    _enemieSlot.Clear();

    PlayerDataPvPExtension.RequestRandomPvPEnemie(OnEnemieLeadPosLoaded);
  }

  public static void StartRandomPvP(PlayerLeaderboardEntry playerLeaderboardEntry) {
    _currentMode = Modes.randomPvP;
    _playerLeaderboardEntry = playerLeaderboardEntry;
    _playerUnitProfileBase = PlayerDataManager.GetPlayerAvatar(0);
    SingletonBlueprint<GameManager>.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.pvpLoader);
  }

  public static void ChargeToPvP(PlayerLeaderboardEntry playerLeaderboardEntry,PlayerLeaderboardEntry enemieLeaderboardEntry) {
    _currentMode = Modes.chargePvP;
    _playerLeaderboardEntry = playerLeaderboardEntry;
    _playerUnitProfileBase = PlayerDataManager.GetPlayerAvatar(0);
    _enemieLeaderboardEntry = enemieLeaderboardEntry;
    SingletonBlueprint<GameManager>.Instance.UIControl.SwitchScreen(UIController.ScreenTypes.pvpLoader);
  }

  private void OnEnemieLeadPosLoaded(PlayerLeaderboardEntry player) {
    // The shared callback for random requests and LoadPvpOpponent. It saves the found id so that
    // reopening the screen shows the same opponent.
    _loaderJob.Progress = 0.5f;
    _enemieLeaderboardEntry = player;
    PlayerDataPvPExtension.RequestPvPUnitProfile(_enemieLeaderboardEntry.PlayFabId, OnEnemieUnitLoaded);

    PlayerDataManager.LastRandomPvpOpponentId = player.PlayFabId;
    PlayerDataManager.Save();
  }

  private void LoadPvpOpponent(string opponentPlayfabId)
  {
    PlayerDataPvPExtension.RequestPvPLeaderBoardPos(OnEnemieLeadPosLoaded, opponentPlayfabId);
  }

  private void OnEnemieUnitLoaded(UnitProfileBase playerUnit) {
    // If the profile is missing, or OnDisable or Reset cleared the entry meanwhile, a fresh random
    // search starts.
    if (playerUnit == null || _enemieLeaderboardEntry == null) {
      Reset();
      return;
    }

    LoaderScreenController.RemoveJob(_loaderJob);

    _enemieUnitProfileBase = playerUnit;
    _enemieSlot.Init(_enemieLeaderboardEntry, _enemieUnitProfileBase);
    CheckFightState();
  }

  private void CheckFightState() {
    if (_enemieUnitProfileBase != null && _playerUnitProfileBase != null) {
      _fightBtn.SetActive(true);
    }
    else {
      _fightBtn.SetActive(false);
    }
  }

  public void Fight() {
    BattleGenerator.StaticBattleGenerator.StartPvP(_enemieUnitProfileBase, _enemieLeaderboardEntry, _playerLeaderboardEntry);

    // Clearing the saved id after the battle starts makes the next random visit search for a new
    // opponent. Charge mode leaves the id as it is.
    if (_currentMode == Modes.randomPvP)
    {
      PlayerDataManager.LastRandomPvpOpponentId = string.Empty;
      PlayerDataManager.Save();
    }
  }
}
