/*
 * Serializable notification rule: a trigger key, a type, an order, an action key, target screens
 * and a repeatable flag. There is no constructor, so the strings start null, the order starts at
 * 0, the type and screens start at the enum value 0, and repeatable starts false.
 */
namespace PrilaVo.Framework.Data.Models.Notifications
{
  using PeldaTia;
  using PrilaVo.Framework.Common.Attributes;
  using PeldaTia.Features.UI;
  using UnityEngine;

  [System.Serializable]
  public class NotifyModel
  {
    #region [Inspector Data]

    [SerializeField]
    private string triggerKey;

    [SerializeField]
    private NotificationTypes type;

    /// <summary>
    /// The order is a plain int with no range check, so negative and duplicate values are kept as
    /// given.
    /// </summary>
    [SerializeField]
    private int order;

    [SerializeField]
    private string actionKey;

    [SerializeField]
    [EnumFlag]
    private UIController.ScreenTypes targetScreens;


    [SerializeField]
    private bool repeatable;


    #endregion

    #region [Properties]

    public string TriggerKey
    {
      get
      {
        return this.triggerKey;
      }
      set
      {
        this.triggerKey = value;
      }
    }

    public NotificationTypes Type
    {
      get
      {
        return this.type;
      }
      set
      {
        this.type = value;
      }
    }

    public int Order
    {
      get
      {
        return this.order;
      }
      set
      {
        this.order = value;
      }
    }

    public string ActionKey
    {
      get
      {
        return this.actionKey;
      }
      set
      {
        this.actionKey = value;
      }
    }

    /// <summary>
    /// The getter and setter pass the stored ScreenTypes value through unchanged, so any mix of
    /// screen values assigned is kept exactly as given.
    /// </summary>
    public UIController.ScreenTypes TargetScreens
    {
      get
      {
        return this.targetScreens;
      }
      set
      {
        this.targetScreens = value;
      }
    }

    public bool Repeatable
    {
      get
      {
        return this.repeatable;
      }
      set
      {
        this.repeatable = value;
      }
    }
    #endregion
  }
}
