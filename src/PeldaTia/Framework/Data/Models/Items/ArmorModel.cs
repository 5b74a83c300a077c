/*
 * Serializable armor data holding a category, a type, a defense value and three sprite references.
 * The constructor delegates to InitModel, which sets the category to Light, the type to Suits and
 * the defense to 1.0 against Chopping with no magic element, and nulls the damage and element
 * icons.
 */
namespace PeldaTia.Framework.Data.Models.Items
{
  using PeldaTia.Framework.Data.Properties;
  using UnityEngine;

  [System.Serializable]
  public class ArmorModel 
  {

    #region [Inspector Data]

    [SerializeField]
    private ArmorCategories category;

    [SerializeField]
    private ArmorTypes type;

    [SerializeField]
    private DefenceProperty defense;

    [SerializeField]
    private Sprite armorCategoryIcon;

    [SerializeField]
    private Sprite damageIcon;

    [SerializeField]
    private Sprite elementIcon;

    #endregion

    #region [Ctor]

    public ArmorModel()
    {
      this.InitModel();
    }

    #endregion

    #region [Properties]

    public ArmorCategories Category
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

    public ArmorTypes Type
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

    public Sprite ArmorCategoryIcon
    {
      get
      {
        return this.armorCategoryIcon;
      }
      set
      {
        this.armorCategoryIcon = value;
      }
    }

    public Sprite DamageIcon
    {
      get
      {
        return this.damageIcon;
      }
      set
      {
        this.damageIcon = value;
      }
    }

    public Sprite ElementIcon
    {
      get
      {
        return this.elementIcon;
      }
      set
      {
        this.elementIcon = value;
      }
    }


    /// <summary>
    /// Defense has no setter; only InitModel assigns a new defense object.
    /// </summary>
    public DefenceProperty Defense
    {
      get
      {
        return this.defense;
      }
    }
    #endregion

    #region [Public methods]

    /// <summary>
    /// Can be called again to restore the defaults. It does not assign armorCategoryIcon, so a
    /// category icon set earlier survives the reset.
    /// </summary>
    public void InitModel()
    {
      this.category = ArmorCategories.Light;
      this.type = ArmorTypes.Suits;
      this.defense = new DefenceProperty(1.0f, DamageCategories.Chopping,MagicElements.None);
      this.damageIcon = null;
      this.elementIcon = null;
    }
    #endregion

  }
}
