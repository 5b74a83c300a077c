/*
 * Builds the PvP leaderboard list by chaining three requests: account info, then friends, then
 * leaderboard entries. Each callback starts the next request and raises the loader job's progress.
 * The last callback creates one row per entry from a template slot under the same parent. It marks
 * the row of the current account and the rows of friends.
 */
using RALTEVIK.UI;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

public class PvPLeaderBoardController : MonoBehaviour {
  [SerializeField] private PvPLeadBoardSlot _slotPrefub = null;

  private List<FriendInfo> _friends;
  private UserAccountInfo _info;

  private LoaderJob _loaderJob;

  private void OnEnable() {
    _loaderJob = new LoaderJob(true, LocalizationUtility.GetText("LoadingLeaders@UIText"), 10, "Error@UIText");
    LoaderScreenController.AddJob(_loaderJob);
    PlayerDataPvPExtension.RequestAccauntInfo(OnInfoLoaded);
  }

  private void OnDisable() {
    LoaderScreenController.RemoveJob(_loaderJob);
  }

  private void OnInfoLoaded(UserAccountInfo info) {
    _info = info;
    PlayerDataPvPExtension.RequestFriends(OnFriendsLoaded);
    _loaderJob.Progress = 0.33f;
  }

  private void OnFriendsLoaded(List<FriendInfo> friend) {
    _friends = friend;
    PlayerDataPvPExtension.RequestPvPLeaderBoard(OnLoad);
    _loaderJob.Progress = 0.66f;
  }

  private void OnLoad(List<PlayerLeaderboardEntry> playersList) {
    _loaderJob.Progress = 1;
    // The last open's rows are destroyed here, while active (on disable none are found), so the next open rebuilds them without duplicates.
    var slots = GetComponentsInChildren<PvPLeadBoardSlot>();
    foreach (var item in slots) {
      Destroy(item.gameObject);
    }
    foreach (var item in playersList) {
      // A linear scan of the friend list for each entry, so the cost is the number of entries
      // times the number of friends.
      bool friendI = false;
      foreach (var friend in _friends) {
        if (item.PlayFabId == friend.FriendPlayFabId) {
          friendI = true;
          break;
        }
      }
      bool isMe = item.PlayFabId == _info.PlayFabId;
      // Clones the template into its own parent; Init activates each clone.
      var slot = Instantiate(_slotPrefub, _slotPrefub.transform.parent);
      slot.Init(item, isMe, friendI);
    }
    LoaderScreenController.RemoveJob(_loaderJob);
  }
}
