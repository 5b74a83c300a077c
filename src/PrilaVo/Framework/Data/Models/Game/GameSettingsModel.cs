/*
 * Serializable global game settings: an item XP cost, two conversion rates between XP and iron,
 * PvP group and reward arrays, default notification data and multipliers for each attack type. The
 * constructor replaces the attack settings with four entries, for Base, Heavy, Light and Push,
 * each built with two numbers. Numeric fields start at zero, and the arrays stay null unless a
 * setter or deserialization fills them.
 */
using System.Collections.Generic;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PrilaVo.Framework.Data.Models.Game
{
  [System.Serializable]
  public class GameSettingsModel
  {
    #region [Inspector Data]

    [SerializeField]
    private int itemXpCost;

    /// <summary>
    /// The two rates are stored separately, so nothing makes one the inverse of the other.
    /// </summary>
    [SerializeField]
    private double xpToIronConvertRate;

    [SerializeField]
    private double ironToXpConvertRate;

    [SerializeField]
    private PvPGroupData[] pvpGroups;

    [SerializeField]
    private PvPRewardData[] pvpRewardDatas;

    [SerializeField]
    private DefaultNotificationsData defaultNotifications;
    [SerializeField]
    private List<AttackMultiplierProperty> attackSettings = new List<AttackMultiplierProperty>();

    #endregion
    #region [Ctor]

    public GameSettingsModel()
    {
      // The list from the field initializer is thrown away here. The entries stay in the order
      // Base, Heavy, Light, Push, which is the order callers see when they iterate AttackSettings.
      attackSettings = new List<AttackMultiplierProperty>
      {
          new AttackMultiplierProperty(AttackType.Base, 1.0f, 1.0f),
          new AttackMultiplierProperty(AttackType.Heavy, 0.5f, 2.0f),
          new AttackMultiplierProperty(AttackType.Light, 1.5f, 0.7f),
          new AttackMultiplierProperty(AttackType.Push, 1.0f, 0.55f)
      };
    }

    #endregion
    #region [Props]

    public int ItemXpCost
    {
      get { return this.itemXpCost; }
      set { this.itemXpCost = value;}
    }

    public double XpToIronConvertRate
    {
      get { return this.xpToIronConvertRate; }
      set { this.xpToIronConvertRate = value;}
    }

    public double IronToXpConvertRate
    {
      get { return this.ironToXpConvertRate; }
      set { this.ironToXpConvertRate = value;}
    }

    public PvPGroupData[] PvPGroups
    {
      get { return this.pvpGroups; }
      set { this.pvpGroups = value;}
    }

    public PvPRewardData[] PvPRewardDatas
    {
      get { return this.pvpRewardDatas; }
      set { this.pvpRewardDatas = value;}
    }

    public DefaultNotificationsData DefaultNotifications
    {
      get { return this.defaultNotifications; }
      set { this.defaultNotifications = value;}
    }
    /// <summary>
    /// There is no setter; callers change the list in place.
    /// </summary>
    public List<AttackMultiplierProperty> AttackSettings { get { return this.attackSettings; } }

    #endregion
  }
}
