/*
 * Serializable store listing: a visibility flag, a sort order, a level range, a price and a list
 * of sticker flags. The constructor calls InitModel, which makes the entry visible, sets the sort
 * order to 1 and a level range built from 1, sets a price of 100 in Soft currency and creates an
 * empty sticker list.
 */
namespace PeldaTia.Framework.Data.Models
{
  using PeldaTia.Framework.Data.Properties;
  using System.Collections.Generic;
  using UnityEngine;

  [System.Serializable]
  public class StoreModel
  {
    #region [Inspector Data]

    [SerializeField]
    private bool isVisibleInStore;

    [SerializeField]
    private int sortingOrder;

    [SerializeField]
    private LevelRangeProperty levels;

    [SerializeField]
    private PriceProperty price;

    /// <summary>
    /// No property exposes this list; it is only held in this serialized field.
    /// </summary>
    [SerializeField]
    private List<StoreStickers> flags;


    #endregion

    #region Properties

    public bool IsVisibleInStore
    {
      get
      {
        return this.isVisibleInStore;
      }
      set
      {
        this.isVisibleInStore = value;
      }
    }

    public int SortingOrder
    {
      get
      {
        return this.sortingOrder;
      }
      set
      {
        this.sortingOrder = value;
      }
    }

    /// <summary>
    /// Exposes the levels field under the name Level.
    /// </summary>
    public LevelRangeProperty Level
    {
      get
      {
        return this.levels;
      }
    }

    public PriceProperty Price
    {
      get
      {
        return this.price;
      }
    }

    #endregion

    #region [Ctor]

    public StoreModel()
    {
      this.InitModel();
    }

    #endregion

    #region [Public API]

    /// <summary>
    /// Calling this again replaces the level range, the price and the sticker list with new
    /// objects, so earlier edits are lost.
    /// </summary>
    public void InitModel()
    {
      this.isVisibleInStore = true;
      this.sortingOrder = 1;
      this.levels = new LevelRangeProperty(1);
      this.price = new PriceProperty(Currency.Soft, 100);
      this.flags = new List<StoreStickers>();
    }

    #endregion 
  }
}
