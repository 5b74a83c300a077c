/*
 * Shows the player's PvP leaderboard stat value on a main-menu label, requesting it again each
 * time the object is enabled.
 */
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuRaitingBtn : MonoBehaviour {
  [SerializeField] private Text _raitingValue = null;
  [SerializeField] private Text _raitingText = null;

  private void OnEnable() {
    PlayerDataPvPExtension.RequestPvPLeaderBoardPos(OnLoadPlayer);
  }

  private void OnLoadPlayer(PlayerLeaderboardEntry player) {
    _raitingValue.text = player.StatValue.ToString();
  }
}
