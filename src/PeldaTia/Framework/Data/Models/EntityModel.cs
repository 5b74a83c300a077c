/*
 * Defines three serializable reference-data models, each building on the last: a base with an
 * identifier and a description, an extension adding a level range, and an in-game variant adding
 * icons and a prefab. Every constructor routes through the virtual InitModel overloads. Because
 * those calls are virtual, the most-derived override runs even while the base constructor is
 * executing. Each override first calls base.InitModel and then fills its own fields, so one call
 * resets the whole chain. A model built without arguments gets id -1, and the one-argument
 * overloads assign category Misc.
 */
namespace PeldaTia.Framework.Data.Models
{
  using PeldaTia.Framework.Data.Collections;
  using PeldaTia.Framework.Data.Properties;
  using UnityEngine;

  /// <summary>
  /// Базовая модель необходима для моделей справочных данных, которым требуется только Id и Description
  /// </summary>
  [System.Serializable]
  public class EntityModelBase
  {
    [SerializeField]
    protected IdProperty identifier;

    [SerializeField]
    protected DescriptionProperty info;

    #region [Public properties]

    public IdProperty Identifier
    {
      get
      {
        return this.identifier;
      }
    }

    public DescriptionProperty Info
    {
      get
      {
        return this.info;
      }
    }

    #endregion

    #region [Ctor]

    public EntityModelBase()
    {
      // A model built with no arguments carries id -1 and category Misc, through the one-argument
      // InitModel.
      this.InitModel(-1);
    }

    public EntityModelBase(int id)
    {
      this.InitModel(id);
    }

    public EntityModelBase(int id, EntityCategories category)
    {
      this.InitModel(id, category);
    }

    #endregion

    #region [Public API]

    /// <summary>
    /// Swaps in new identifier and description objects, so calling this on an existing model
    /// discards any edited values; the description starts as two empty strings.
    /// </summary>
    public virtual void InitModel(int id)
    {
      this.identifier = new IdProperty(id, EntityCategories.Misc);
      this.info = new DescriptionProperty(string.Empty, string.Empty);
    }

    /// <summary>
    /// Same reset as the one-argument form, but it keeps the caller's category instead of Misc.
    /// </summary>
    public virtual void InitModel(int id, EntityCategories category)
    {
      this.identifier = new IdProperty(id, category);
      this.info = new DescriptionProperty(string.Empty, string.Empty);
    }
    #endregion
  }

  /// <summary>
  /// Расширенная моедль необходима для моделей справочных данных, которым требуется Id, Description, уровень - от и доz
  /// </summary>
  [System.Serializable]
  public class EntityModelExt : EntityModelBase
  {
    [SerializeField]
    protected LevelRangeProperty levels;

    #region [Properties]
    public LevelRangeProperty Levels
    {
      get
      {
        return this.levels;
      }
    }
    #endregion


    #region [Public API]

    /// <summary>
    /// Runs the base reset first, then sets a new level range built from 1. Both overloads repeat
    /// this step because a constructor may call either one.
    /// </summary>
    public override void InitModel(int id)
    {
      base.InitModel(id);
      this.levels = new LevelRangeProperty(1);
    }

    public override void InitModel(int id, EntityCategories category)
    {
      base.InitModel(id, category);
      this.levels = new LevelRangeProperty(1);
    }

    #endregion
  }

  /// <summary>
  /// Расширенная моедль необходима для моделей справочных данных, которые могут отображаться в игре, и требуют иконки и префабы
  /// </summary>
  [System.Serializable]
  public class EntityModelInGame : EntityModelExt
  {
    [SerializeField]
    private SpritesCollection icons;

    [SerializeField]
    private PrefabProperty prefab;


    #region [Properties]

    public SpritesCollection Icons
    {
      get { return icons; }
    }

    public PrefabProperty Prefab
    {
      get { return this.prefab; }
    }

    #endregion

    #region [Public API]

    /// <summary>
    /// The icon collection is rebuilt with exactly one StoreUI entry whose sprite is null, so any
    /// sprites held before are dropped along with the previous prefab.
    /// </summary>
    public override void InitModel(int id)
    {
      base.InitModel(id);
      this.prefab = new PrefabProperty();
      this.icons = new SpritesCollection()
      {
        Sprites = { new SpriteProperty(SpriteUsageTypes.StoreUI, null) }
      };
    }

    public override void InitModel(int id, EntityCategories category)
    {
      base.InitModel(id, category);
      this.prefab = new PrefabProperty();
      this.icons = new SpritesCollection()
      {
        Sprites = { new SpriteProperty(SpriteUsageTypes.StoreUI, null) }
      };
    }

    #endregion
  }
}
