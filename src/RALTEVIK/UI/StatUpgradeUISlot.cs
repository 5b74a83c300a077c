/*
 * Lets the player spend stat points on one stat type before training. The plus button moves one
 * point of Stats currency into a pending count, and the minus button returns one. UpdateSlot shows
 * the controlled character's stat value with the pending points, and enables the buttons only
 * while the parent panel has no training in progress. OnEnable and OnDisable drop the pending
 * points when the training elapsed time is not positive; only OnDisable refunds them. Every change
 * raises OnChangeValue.
 */
using static PrilaVo.AdvertisingManager;
using PrilaVo.Framework.Profiles.Stats;
using PrilaVo.Framework.Systems;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
  public class StatUpgradeUISlot : MonoBehaviour
  {
    [SerializeField] private PeldaTia.StatTypes statType;
    [SerializeField] private Button plusButton;
    [SerializeField] private Sprite plusButtonActive;
    [SerializeField] private Sprite plusButtonInactive;
    [SerializeField] private Button minusButton;
    [SerializeField] private Sprite minusButtonActive;
    [SerializeField] private Sprite minusButtonInactive;
    [SerializeField] private Text addPointsText;

    /// <summary>
    /// Points added but not yet applied. Init reads the saved value from the upgrade data.
    /// </summary>
    private float currentAddPoints;
    /// <summary>
    /// Taken from the first HumanCharacter controlled by the player. It keeps its old value when no
    /// such character exists.
    /// </summary>
    private float currentStatValue;

    private StatProfileBase statProfile;
    private bool isInteractable;

    public event Action<StatUpgradeUISlot> OnChangeValue;

    public float CurrentAddPoints { get { return currentAddPoints; } }

    public StatProfileBase StatProfile
    { 
      get
      {
        return statProfile;
      }
    }

    /// <summary>
    /// Found among the parents in Init. UpdateSlot reads its TrainingInProgress flag, so the slot
    /// must sit under a StatUpgradePanel.
    /// </summary>
    private StatUpgradePanel panel;

    private void Awake()
    {
      Init();
    }

    private void OnEnable()
    {
      // Reset(false) clears the pending count here without a refund, unlike OnDisable.
      var trainingElapsedTime = PlayerDataManager.GetStatTrainigElapsedTime();
      if (currentAddPoints > 0 && trainingElapsedTime <= 0)
        Reset(false);

      UpdateSlot();
    }

    void OnDisable()
    {
      var players = AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>();
      if (players.Length > 0)
      {
        var player = players.FirstOrDefault(x => x.ControlledByPlayer);
        if (player != null)
          currentStatValue = player.StatsController.Stats.Find(x => x.Type == statProfile.Stat.StatModelProperty.First).StatValue;
      }

      var trainingElapsedTime = PlayerDataManager.GetStatTrainigElapsedTime();
      if (currentAddPoints > 0 && trainingElapsedTime <= 0)
      {
        Reset(true);
      }
    }

    public void Init()
    {
      panel = GetComponentInParent<StatUpgradePanel>();
      // First throws if no stat profile matches statType, so every slot's type needs a matching
      // profile.
      statProfile = PeldaTia.Framework.Data.Profiles.EntityProfilesDb.GetProfiles<StatProfileBase>().First(x => x.Stat.StatModelProperty.First == statType);
      var players = AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>();
      if (players.Length > 0)
      {
        var player = players.FirstOrDefault(x => x.ControlledByPlayer);
        if (player != null)
          currentStatValue = player.StatsController.Stats.Find(x => x.Type == statProfile.Stat.StatModelProperty.First).StatValue;
      }

      var upgradeProperty = PlayerDataManager.GetStatsUpgrade();
      // The null-conditionals give 0 when there is no upgrade record or no entry for this profile
      // id.
      currentAddPoints = upgradeProperty?.StatsToUpgrade.Find(x => x.First == statProfile.Id)?.Second ?? 0;

      plusButton.onClick.AddListener(AddPointButton_OnClick);
      minusButton.onClick.AddListener(RemovePointButton_OnClick);
    }

    private void Update()
    {

    }

    public void UpdateSlot()
    {
      var players = AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>();
      if (players.Length > 0)
      {
        var player = players.FirstOrDefault(x => x.ControlledByPlayer);
        if (player != null)
          currentStatValue = player.StatsController.Stats.Find(x => x.Type == statProfile.Stat.StatModelProperty.First).StatValue;
      }

      // Example: a stat of 12.4 with 3 pending points shows "12 + 3".
      var addPointsString = currentStatValue.ToString("0");
      if (currentAddPoints > 0)
        addPointsString += string.Format(" + {0}", currentAddPoints);

      addPointsText.text = addPointsString;

      minusButton.interactable = currentAddPoints > 0 && !panel.TrainingInProgress;
      minusButton.GetComponent<Image>().sprite = minusButton.interactable ? minusButtonActive : minusButtonInactive;

      var currentAvatarProp = PlayerDataManager.GetPlayerAvatar(0);
      // The plus button needs at least one point of Stats currency on avatar 0.
      plusButton.interactable = currentAvatarProp.Avatar.Wallet.GetCurrencyAmount(PeldaTia.Currency.Stats) > 0 && !panel.TrainingInProgress;
      plusButton.GetComponent<Image>().sprite = plusButton.interactable ? plusButtonActive : plusButtonInactive;
    }

    private void AddPointButton_OnClick()
    {
      var currentAvatarProp = PlayerDataManager.GetPlayerAvatar(0);
      // With no Stats currency nothing is added, but the slot and the event still refresh.
      if (currentAvatarProp.Avatar.Wallet.GetCurrencyAmount(PeldaTia.Currency.Stats) > 0)
      {
        currentAddPoints += 1;
        PlayerDataManager.RemoveCurrency(PeldaTia.Currency.Stats, 1);
      }

      UpdateSlot();
      OnChangeValue?.Invoke(this);
    }

    private void RemovePointButton_OnClick()
    {
      if (currentAddPoints > 0)
        currentAddPoints -= 1;
      PlayerDataManager.AddCurrency(PeldaTia.Currency.Stats, 1);

      UpdateSlot();
      OnChangeValue?.Invoke(this);
    }

    public void Reset(bool restore)
    {
      // With restore true, the whole pending count is refunded as currency, cast to int.
      if(restore)
        PlayerDataManager.AddCurrency(PeldaTia.Currency.Stats, (int)currentAddPoints);

      var players = AdapterRPGtoTPC.RPGGOTransformsManager.GetAllRPG<DZ_RPG_Engine.HumanCharacter>();
      if (players.Length > 0)
      {
        var player = players.FirstOrDefault(x => x.ControlledByPlayer);
        // Returning here leaves currentAddPoints unchanged. With no characters at all, the count
        // is still cleared.
        if (player == null)
          return;

        if (statProfile == null)
          return;

        var stat = player.StatsController.Stats.Find(x => x.Type == statProfile.Stat.StatModelProperty.First);
        if (stat == null)
          return;
        currentStatValue = stat.StatValue;
      }

      currentAddPoints = 0;
      UpdateSlot();
    }
  }

}
