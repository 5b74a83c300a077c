/*
 * Fills one leaderboard row from an entry: name, one-based position, stat value, rank text and a
 * place for the row's RaitingElement, then activates the row. The duel button is hidden on the
 * user's own row, and Init always hides the add-friend button. ChargeToDuel passes the stored
 * entry and the static player entry from PvPFightForRaitingController to PvPLoaderController.
 */
using gg.ui;
using I2.Loc;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI {
  public class PvPLeadBoardSlot : MonoBehaviour
  {
    [SerializeField] private Text _nameText = null;
    [SerializeField] private Text _positionText = null;
    [SerializeField] private Text _raitingText = null;
    [SerializeField] private Text cohortText = null;

    [SerializeField] private GameObject _btnAddFriends = null;
    [SerializeField] private GameObject _btnChargeDuel = null;

    private PlayerLeaderboardEntry _playerLeadBoardEntry;

    public void Init(PlayerLeaderboardEntry playerLeadBoardEntry, bool isUser, bool isFriend)
    {
      if (_btnChargeDuel != null)
      {
        _btnChargeDuel.SetActive(!isUser);
      }

      if (_btnAddFriends != null)
      {
        _btnAddFriends.SetActive(false);
      }

      _playerLeadBoardEntry = playerLeadBoardEntry;

      _nameText.text = _playerLeadBoardEntry.DisplayName;
      // The entry's position is zero-based; for example, Position 0 is shown as 1.
      _positionText.text = (_playerLeadBoardEntry.Position + 1).ToString();
      _raitingText.text = _playerLeadBoardEntry.StatValue.ToString();

      gameObject.SetActive(true);
      GetComponent<RaitingElement>().SetPlace(_playerLeadBoardEntry.Position);
      // The localization term comes from the stat value through GetPvPRank.
      cohortText.text = LocalizationManager.GetTranslation(PlayerDataPvPExtension.GetPvPRank(playerLeadBoardEntry.StatValue));
    }

    public void InitFriendMode(PlayerLeaderboardEntry playerLeadBoardEntry, int positionFriend) {
      Init(playerLeadBoardEntry, false, false);
      _positionText.text = (positionFriend + 1).ToString();
      // Friend mode shows the position within the friend list and passes a fixed place of 500 to
      // RaitingElement.
      GetComponent<RaitingElement>().SetPlace(500);
    }

    public void AddToFriends() {
      PlayerDataPvPExtension.AddToFriends(_playerLeadBoardEntry);

      if (_btnAddFriends != null)
      {
        _btnAddFriends.SetActive(false);
      }
    }

    public void ChargeToDuel() {
      PvPLoaderController.ChargeToPvP(PvPFightForRaitingController.Player, _playerLeadBoardEntry);
    }
  }
}
