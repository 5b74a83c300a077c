/*
 * Shows the player's current PvP stat after a localized prefix. The loaded leaderboard entry is
 * kept in a static field that other screens read through Player. On enable the prefix is shown at
 * once, a loader job is registered if enabled, and the entry is requested. The callback removes
 * the job and appends the stat value. Fight clears the current arena and starts random PvP with
 * the stored entry.
 */
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data;
using PlayFab.ClientModels;
using UnityEngine;

public class PvPFightForRaitingController : MonoBehaviour {
  [SerializeField] private UnityEngine.UI.Text _raitingText = null;

  /// <summary>
  /// Static, so it stays set after this screen closes. It is null until the first load.
  /// </summary>
  private static PlayerLeaderboardEntry player = null;
  public static PlayerLeaderboardEntry Player
  {
    get {
      return player;
    }
  }

  private LoaderJob _loaderJob;

  [SerializeField] private bool _showLoading = true;

  private void OnEnable() {
    OnBeforePlayerLoad();
    PlayerDataPvPExtension.RequestPvPLeaderBoardPos(OnLoadPlayer);
  }

  private void OnDisable()
  {
    if (_showLoading == true)
    {
      LoaderScreenController.RemoveJob(_loaderJob);
    }
  }

  private void OnBeforePlayerLoad()
  {
    _raitingText.text = RALTEVIK.UI.LocalizationUtility.GetText("CurrentRate@LeaderboardScreen@UIText");

    if (_showLoading == true)
    {
      _loaderJob = new LoaderJob(false, string.Empty, 10, "Error@UIText");
      LoaderScreenController.AddJob(_loaderJob);
    }
  }

  private void OnLoadPlayer(PlayerLeaderboardEntry myPlayer) {
    if (_showLoading == true)
    {
      LoaderScreenController.RemoveJob(_loaderJob);
    }

    player = myPlayer;
    _raitingText.text = RALTEVIK.UI.LocalizationUtility.GetText("CurrentRate@LeaderboardScreen@UIText") + player.StatValue;
  }

  public void Fight() {
    BattleGenerator.StaticBattleGenerator.CurrentArena = null;
    PvPLoaderController.StartRandomPvP(player);
  }
}
