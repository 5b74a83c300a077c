/*
 * Holds one serialized currency choice, which the parameterless constructor sets to Soft, so a new
 * instance never starts at the enum's zero value unless that value is Soft.
 */
namespace PeldaTia.Framework.Data.Models
{
  using UnityEngine;

  [System.Serializable]
  public class CurrencyModel
  {

    #region [Inspector Data]

    [SerializeField]
    private Currency currencyType;

    #endregion

    #region [Properties]

    public Currency CurrencyType
    {
      get
      {
        return this.currencyType;
      }
      set
      {
        this.currencyType = value;
      }
    }

    #endregion

    #region [Ctor]

    public CurrencyModel()
    {
      this.currencyType = Currency.Soft;
    }

    #endregion
  }
}
