/*
 * Serializable item data bundling item categories, a list of stat modifiers, a fusion component
 * and a list of ability integers. The constructor calls InitModel, which gives every field a new
 * empty instance, so none of them is null after construction.
 */
namespace PeldaTia.Framework.Data.Models.Items
{
  using PeldaTia.Framework.Data.Properties;
  using System.Collections.Generic;
  using UnityEngine;

  [System.Serializable]
  public class ItemModel 
  {

    #region [Inspector Data]

    [SerializeField]
    private ItemCategoriesProperty itemCategories;

    [SerializeField]
    private List<StatModifierProperty> statModifiers;

    [SerializeField]
    private FusionComponent fusion;

    /// <summary>
    /// This initializer's list is replaced by InitModel during construction. The properties return
    /// these live lists, so callers edit the model directly.
    /// </summary>
    [SerializeField]
    List<int> abilities = new List<int>();
    #endregion

    #region [Ctor]

    public ItemModel()
    {
      this.InitModel();
    }

    #endregion

    #region [Properties]

    public ItemCategoriesProperty ItemCategories
    {
      get
      {
        return this.itemCategories;
      }
    }

    public List<StatModifierProperty> StatModifiers
    {
      get
      {
        return this.statModifiers;
      }
    }

    public FusionComponent Fusion
    {
      get
      {
        return this.fusion;
      }
    }

    public List<int> Abilities
    {
      get
      {
        return abilities;
      }
    }

    #endregion

    #region [Public API]

    /// <summary>
    /// Calling this later throws away every stat modifier and ability added so far.
    /// </summary>
    public void InitModel()
    {
      this.itemCategories = new ItemCategoriesProperty();
      this.statModifiers = new List<StatModifierProperty>();
      this.fusion = new FusionComponent();
      this.abilities = new List<int>();
    }

    #endregion

  }
}
