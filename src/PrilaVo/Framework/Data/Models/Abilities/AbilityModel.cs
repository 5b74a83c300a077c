/*
 * Serializable ability definition: a category, a target type, an active type, a cost, a cooldown
 * and a list of stat effects. It has no constructor or init method. The cost and cooldown start at
 * 0, and the three enum fields start at the enum value 0. Only the stat effect list is created up
 * front.
 */
namespace PrilaVo.Framework.Data.Models.Abilities
{
  using System.Collections.Generic;
  using PeldaTia;
  using PeldaTia.Framework.Data.Properties.Abilities;
  using UnityEngine;

  [System.Serializable]
  public class AbilityModel
  {
    #region [Inspector Data]

    [SerializeField]
    private AbilityCategory category;

    [SerializeField]
    private AbilityTargetType targetType;

    [SerializeField]
    private ActiveAbilityType activeAbilityType;

    [SerializeField]
    private int cost;

    [SerializeField]
    private float coolDown;

    [SerializeField]
    private List<AbilityStatEffectProperty> statEffects = new List<AbilityStatEffectProperty>();

    #endregion

    #region [Properties]

    public AbilityCategory Category
    {
      get
      {
        return this.category;
      }
      set
      {
        this.category = value;
      }
    }

    public AbilityTargetType TargetType
    {
      get
      {
        return this.targetType;
      }
      set
      {
        this.targetType = value;
      }
    }

    public ActiveAbilityType ActiveAbilityType
    {
      get
      {
        return this.activeAbilityType;
      }
      set
      {
        this.activeAbilityType = value;
      }
    }

    public int Cost
    {
      get
      {
        return this.cost;
      }
      set
      {
        this.cost = value;
      }
    }

    public float CoolDown
    {
      get
      {
        return this.coolDown;
      }
      set
      {
        this.coolDown = value;
      }
    }

    /// <summary>
    /// The property has no setter but returns the live list, so callers add and remove effects
    /// directly.
    /// </summary>
    public List<AbilityStatEffectProperty> StatEffects
    {
      get
      {
        return this.statEffects;
      }
    }

    #endregion
  }
}
