/*
 * Serializable marathon setup: a repeat flag, a day offset and an ordered list of integer rewards.
 * Rewards starts as an empty list, but its setter replaces the stored reference with any list it
 * is given, including null.
 */
namespace PrilaVo.Framework.Data.Models.Marathons
{
  using System.Collections.Generic;
  using UnityEngine;

  [System.Serializable]
  public class MarathonModel
  {

    #region [Inspector Data]


    [SerializeField]
    private bool repeat;

    [SerializeField]
    private int daysOffset;

    [SerializeField]
    private List<int> rewards = new List<int>();

    #endregion

    #region [Properties]

    public List<int> Rewards
    {
      get
      {
        return this.rewards;
      }
      set
      {
        this.rewards = value;
      }
    }

    public bool Repeat
    {
      get
      {
        return this.repeat;
      }
      set
      {
        this.repeat = value;
      }
    }

    public int DaysOffset
    {
      get
      {
        return this.daysOffset;
      }
      set
      {
        this.daysOffset = value;
      }
    }

    #endregion
  }
}
