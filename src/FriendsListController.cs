/*
 * Lists the player's friends ranked by PvP leaderboard position. On enable, the "all" filter loads
 * friends at once. The "facebook" filter first asks for the link status and shows a connect panel
 * when the account is not linked. Loading adds a loader job, requests the friends, drops those
 * without a Facebook id when filtering, and then sends one leaderboard request per friend. Results
 * gather in friendPvPList until their count reaches friendsCount, and then the slots are rebuilt
 * in position order. Disabling destroys the slots and removes the loader job.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RALTEVIK.UI;
using I2.Loc;
using PrilaVo.Framework.Systems;
using PlayFab.ClientModels;
using UnityEngine;

public class FriendsListController : MonoBehaviour
{
    #region prop

    [SerializeField] private PvPLeadBoardSlot _slotPrefub;

    [SerializeField] private FilterTypes _filter;

    [SerializeField] private GameObject _connectPanel;

    private LoaderJob _loaderJob;

    /// <summary>
    /// The number of leaderboard replies expected for the current load; OnPvPPlayerLoaded compares
    /// against it.
    /// </summary>
    private int friendsCount;

    private List<PlayerLeaderboardEntry> friendPvPList = new List<PlayerLeaderboardEntry>();

    #endregion

    #region requests

    public enum FilterTypes
    {
        all,
        facebook
    }

    public void TryConnect()
    {
        // On a successful link the panel is hidden and the list is loaded; the failure callback
        // does nothing, so the panel stays shown.
        PlayerDataSocialExtension.LinkFacebook(() =>
        {
            _connectPanel.gameObject.SetActive(false);
            LoadFriends();
        }, () => { });
    }

    private void OnEnable()
    {
        switch (_filter)
        {
            case FilterTypes.all:
                LoadFriends();
                break;
            case FilterTypes.facebook:
                // The panel is hidden while the status request is pending and is shown again only
                // if the account turns out not to be linked.
                _connectPanel.SetActive(false);
                PlayerDataSocialExtension.GetFacebookStatus(result =>
                {
                    if (result)
                    {
                        LoadFriends();
                    }
                    else
                    {
                        _connectPanel?.SetActive(true);
                    }
                });
                break;
        }
    }

    private void LoadFriends()
    {
        _loaderJob = new LoaderJob(true, LocalizationUtility.GetText("LoadingFriends@UIText"), 10, "Error@UIText");
        LoaderScreenController.AddJob(_loaderJob);
        PlayerDataPvPExtension.RequestFriends(OnFriendsLoaded);
    }

    private void OnFriendsLoaded(List<PlayFab.ClientModels.FriendInfo> friends)
    {
        switch (_filter)
        {
            case FilterTypes.all:
                break;
            case FilterTypes.facebook:
                // Iterates over an array copy so that removing from the list does not break the
                // enumeration.
                foreach (var friend in friends.ToArray())
                {
                    if (friend.FacebookInfo == null || friend.FacebookInfo.FacebookId == null)
                    {
                        friends.Remove(friend);
                    }
                }

                break;
        }

        // With no friends left, no leaderboard requests are sent, so the loader job must be
        // removed here or it would never end.
        if (friends.Count == 0)
        {
            LoaderScreenController.RemoveJob(_loaderJob);
            return;
        }

        friendsCount = friends.Count;

        // Cleared before the requests go out so the count compared in OnPvPPlayerLoaded covers
        // only this load.
        friendPvPList.Clear();
        foreach (var friendInfo in friends)
        {
            PlayerDataPvPExtension.RequestPvPLeaderBoardPos(OnPvPPlayerLoaded, friendInfo.FriendPlayFabId);
        }
    }

    private void OnPvPPlayerLoaded(PlayerLeaderboardEntry player)
    {
        friendPvPList.Add(player);
        _loaderJob.Progress = friendPvPList.Count / friendsCount;
        // The slots are rebuilt only once every expected reply has arrived.
        if (friendPvPList.Count >= friendsCount)
        {
            OnAllFriendsLoaded();
        }
    }

    private void OnAllFriendsLoaded()
    {
        // GetComponentsInChildren is called without includeInactive, so only active slots are
        // found and destroyed.
        foreach (var pvPLeadBoardSlot in GetComponentsInChildren<PvPLeadBoardSlot>())
        {
            Destroy(pvPLeadBoardSlot.gameObject);
        }

        // Sorted by ascending position, so a friend at position 3 comes before one at 10, and the
        // loop index becomes each slot's index.
        friendPvPList = friendPvPList.OrderBy(friend => friend.Position).ToList();

        for (var index = 0; index < friendPvPList.Count; index++)
        {
            var pvPLeaderBoardEntry = friendPvPList[index];
            // Each slot is a clone placed under the prefab's own parent, so the prefab itself
            // stays as the template.
            var newSlot = Instantiate(_slotPrefub, _slotPrefub.transform.parent);
            newSlot.InitFriendMode(pvPLeaderBoardEntry, index);
        }

        LoaderScreenController.RemoveJob(_loaderJob);
    }

    #endregion

    #region disable's

    private void OnDisable()
    {
        foreach (var pvPLeadBoardSlot in GetComponentsInChildren<PvPLeadBoardSlot>())
        {
            Destroy(pvPLeadBoardSlot.gameObject);
        }

        LoaderScreenController.RemoveJob(_loaderJob);
    }

    #endregion
}
