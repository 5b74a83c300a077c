/*
 * Serializable weapon data: a wielding type, damage, two icons, a category and three sound lists
 * for hits, blocked hits and misses. The constructor calls InitModel, which sets the category to
 * Daggers, the wielding type to OneHanded and the damage to index 10, Chopping, no element, with
 * an attack duration of 0.8. The sound lists come from field initializers and InitModel leaves
 * them alone. ClearSounds empties all three lists, and AddNewSound appends a blank entry to
 * whichever list is passed in.
 */
namespace PeldaTia.Framework.Data.Models.Items
{
  using System.Collections.Generic;
  using PeldaTia.Framework.Data.Properties;
  using UnityEngine;

  [System.Serializable]
  public class WeaponModelBase
  {
    #region [Inspector Data]

    [SerializeField]
    private WieldingTypes wieldingType;

    [SerializeField]
    private DamageProperty damage;

    [SerializeField]
    private Sprite damageIcon;

    [SerializeField]
    private Sprite elementIcon;

    [SerializeField]
    private WeaponCategories category = WeaponCategories.Daggers;

    /// <summary>
    /// A capacity of 1 only reserves room; the list starts empty.
    /// </summary>
    [SerializeField]
    private List<SoundProperty> hitSounds = new List<SoundProperty>(1);

    [SerializeField]
    private List<SoundProperty> hitBlockedSounds = new List<SoundProperty>(1);

    [SerializeField]
    private List<SoundProperty> missSounds = new List<SoundProperty>(1);
    #endregion

    #region [Ctor]

    public WeaponModelBase()
    {
      this.InitModel();
    }

    #endregion

    #region [Properties]

    public WeaponCategories Category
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

    public WieldingTypes WieldingType
    {
      get
      {
        return this.wieldingType;
      }
      set
      {
        this.wieldingType = value;
      }
    }

    public DamageProperty Damage
    {
      get
      {
        return this.damage;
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

    public List<SoundProperty> HitSounds
    {
      get
      {
        return this.hitSounds;
      }
    }

    public List<SoundProperty> HitBlockedSounds
    {
      get
      {
        return this.hitBlockedSounds;
      }
    }

    public List<SoundProperty> MissSounds
    {
      get
      {
        return this.missSounds;
      }
    }

    #endregion

    #region [Public API]

    public void InitModel()
    {
      this.category = WeaponCategories.Daggers;
      this.wieldingType = WieldingTypes.OneHanded;
      this.damage = new DamageProperty()
      {
        Index = 10.0f,
        First = DamageCategories.Chopping,
        Second = MagicElements.None,
        AttackDuration = 0.8f
      };
    }

    /// <summary>
    /// Clears the lists in place, so code holding the lists from HitSounds, HitBlockedSounds or
    /// MissSounds sees them empty as well.
    /// </summary>
    public void ClearSounds()
    {
      this.hitSounds.Clear();
      this.hitBlockedSounds.Clear();
      this.missSounds.Clear();
    }

    public void AddDefaultSounds()
    {
    }

    /// <summary>
    /// Adds to the list it is given, whichever list that is; passing null throws
    /// NullReferenceException.
    /// </summary>
    public void AddNewSound(List<SoundProperty> list)
    {
      list.Add(new SoundProperty());
    }

    /// <summary>
    /// Sets each sound's First to a prefix plus its index. For example, the third hit sound becomes
    /// hit_2 and the first miss sound becomes miss_0. With ?. the comparison is lifted, so i &lt;
    /// null is false and the loop for a null list does not run.
    /// </summary>
    private void CheckSoundTags()
    {
      for (int i = 0; i < this.hitSounds?.Count; i++)
      {
        this.hitSounds[i].First = "hit_" + i;
      }

      for (int i = 0; i < this.hitBlockedSounds?.Count; i++)
      {
        this.hitBlockedSounds[i].First = "block_" + i;
      }

      for (int i = 0; i < this.missSounds?.Count; i++)
      {
        this.missSounds[i].First = "miss_" + i;
      }
    }
    #endregion

  }
}
