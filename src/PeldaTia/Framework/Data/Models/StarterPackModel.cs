/*
 * Serializable starter pack settings holding a reward id and a duration. The constructor sets
 * rewardId to -1 and sets duration to 2880 again, which matches its field initializer.
 */
namespace PeldaTia.Framework.Data.Models
{
  using UnityEngine;

  [System.Serializable]
  public class StarterPackModel
  {
    #region [Inspector Data]

    [SerializeField]
    private int rewardId;

    /// <summary>
    /// The underscore is only a digit separator, so the value is 2880.
    /// </summary>
    [SerializeField]
    private float duration = 2_880.0f;

    #endregion

    #region [Properties]

    public int RewardId
    {
      get
      {
        return this.rewardId;
      }
      set
      {
        this.rewardId = value;
      }
    }

    public float Duration
    {
      get
      {
        return this.duration;
      }
      set
      {
        this.duration = value;
      }
    }

    #endregion

    #region [Ctor]

    public StarterPackModel()
    {
      this.rewardId = -1;
      this.duration = 2_880.0f;
    }

    #endregion
  }
}
