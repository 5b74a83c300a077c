/*
 * Totem reference data that adds an effect time, a stat modifier, an activation price and chance,
 * and an auto-activation flag to EntityModelExt. During construction the base constructor first
 * runs the inherited InitModel(int) with id -1, which sets the identifier, the description and the
 * level range. This class's parameterless InitModel then sets the effect time to 60 and the
 * modifier to Strength, PercentBase, 80.
 */
namespace PeldaTia.Framework.Data.Models.Items
{
  using PeldaTia.Framework.Data.Properties;
  using UnityEngine;

  [System.Serializable]
  public class TotemModel : EntityModelExt
  {
    #region [Inspector Data]
    [SerializeField]
    private float effectTime;

    [SerializeField]
    private StatModifierProperty modifier;

    [SerializeField]
    private PriceProperty activationPrice;

    [SerializeField]
    private double activationChance;

    [SerializeField]
    private bool autoActivation;

    #endregion

    #region [Ctor]

    public TotemModel()
    {
      this.InitModel();
    }

    #endregion

    #region [Properties]

    public float EffectTime
    {
      get
      {
        return this.effectTime;
      }
      set
      {
        this.effectTime = value;
      }
    }

    public StatModifierProperty Modifier
    {
      get
      {
        return this.modifier;
      }
      set
      {
        this.modifier = value;
      }
    }

    public PriceProperty ActivationPrice
    {
      get
      {
        return this.activationPrice;
      }
    }

    public double ActivationChance
    {
      get
      {
        return this.activationChance;
      }
      set
      {
        this.activationChance = value;
      }
    }

    public bool AutoActivation
    {
      get
      {
        return this.autoActivation;
      }
      set
      {
        this.autoActivation = value;
      }
    }

    #endregion


    #region [Public API]

    /// <summary>
    /// This overload is separate from the virtual InitModel(int), so it leaves the identifier and
    /// level range alone. Only the effect time and the modifier are set here; the activation price,
    /// the chance and the auto flag keep their field defaults.
    /// </summary>
    public void InitModel()
    {
      this.effectTime = 60.0f;
      this.modifier = new StatModifierProperty(StatTypes.Strength, StatModifierType.PercentBase, 80);
    }
    #endregion

  }
}
