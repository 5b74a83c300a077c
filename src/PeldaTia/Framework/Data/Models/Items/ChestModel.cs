/*
 * Serializable chest settings: a reward number, an opening cooldown and an opening price.
 * InitModel, which the constructor calls, sets the reward to -1, the cooldown to 30 and the price
 * to 10 in Hard currency.
 */
namespace PeldaTia.Framework.Data.Models.Items
{
  using PeldaTia.Framework.Data.Properties;
  using UnityEngine;

  [System.Serializable]
  public class ChestModel 
  {

    #region [Inspector Data]

    [SerializeField]
    private int reward;

    [SerializeField]
    private double openingCooldown;

    [SerializeField]
    private PriceProperty openingPrice;

    #endregion

    #region [Ctor]

    public ChestModel()
    {
      this.InitModel();
    }

    #endregion

    #region [Properties]

    public int Reward
    {
      get
      {
        return this.reward;
      }
      set
      {
        this.reward = value;
      }
    }

    public double OpeningCooldown
    {
      get
      {
        return this.openingCooldown;
      }
      set
      {
        this.openingCooldown = value;
      }
    }

    public PriceProperty OpeningPrice
    {
      get
      {
        return this.openingPrice;
      }
      set
      {
        this.openingPrice = value;
      }
    }
    #endregion

    #region [Given methods]
    public void InitModel()
    {
      this.reward = -1;
      // The float literal is widened to the double field, so the stored value is exactly 30.
      this.openingCooldown = 30.0f;
      this.openingPrice = new PriceProperty(Currency.Hard, 10);
    }

    #endregion

  }
}
