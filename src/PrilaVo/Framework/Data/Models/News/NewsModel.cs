/*
 * Serializable news entry: a type, a timing, a short announcement, an action button's URL and
 * text, activation flags, a news-list visibility flag, a trigger key, target screens, a permanent
 * flag and target languages. The constructor sets the type to Monetization, creates a new timing,
 * empties the announcement and fills targetLanguages with every SystemLanguage value. As a result,
 * a new entry targets all languages until some are removed. The action button URL, the button text
 * and the trigger key are not set, so they stay null until assigned.
 */
using PrilaVo.Framework.Common.Attributes;
using PeldaTia;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Properties;
using System;
using UnityEngine;


namespace PrilaVo.Framework.Data.Models.News
{
  using System.Collections.Generic;

  [System.Serializable]
  public class NewsModel
  {
    #region [Inspector Data]

    [SerializeField]
    private NewsTypes type;

    [SerializeField]
    private TimingProperty timing;

    [SerializeField]
    private string shortAnounce;

    [SerializeField]
    private string actionButtonUrl;

    [SerializeField]
    private string actionButtonText;

    [SerializeField]
    [EnumFlag]
    private NewsActivationTypes activationBy;

    [SerializeField]
    private bool visibleInNewsList;

    [SerializeField]
    private string triggerKey;

    [SerializeField]
    [EnumMask]
    private UIController.ScreenTypes targetScreens;

    /// <summary>
    /// With no access modifier this field is still private.
    /// </summary>
    [SerializeField]
    bool permanent;

    /// <summary>
    /// The initializer runs before the constructor body, so the loop below can append to this list.
    /// </summary>
    [SerializeField]
    private List<SystemLanguage> targetLanguages = new List<SystemLanguage>();


    #endregion 

    #region [Properties]

    public NewsTypes Type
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

    public TimingProperty Timing
    {
      get
      {
        return this.timing;
      }
    }

    public string ActionButtonUrl
    {
      get
      {
        return this.actionButtonUrl;
      }
      set
      {
        this.actionButtonUrl = value;
      }
    }

    public string ShortAnounce
    {
      get
      {
        return this.shortAnounce;
      }
      set
      {
        this.shortAnounce = value;
      }
    }

    public string ActionButtonText
    {
      get
      {
        return this.actionButtonText;
      }
      set
      {
        this.actionButtonText = value;
      }
    }

    /// <summary>
    /// The setter replaces the stored reference, so a null or shared list given here becomes the
    /// model's own.
    /// </summary>
    public List<SystemLanguage> TargetLanguages
    {
      get
      {
        return this.targetLanguages;
      }
      set
      {
        this.targetLanguages = value;
      }
    }

    public NewsActivationTypes ActivationBy
    {
      get
      {
        return this.activationBy;
      }
      set
      {
        this.activationBy = value;
      }
    }

    public bool VisibleInNewsList
    {
      get
      {
        return this.visibleInNewsList;
      }
      set
      {
        this.visibleInNewsList = value;
      }
    }

    public string TriggerKey
    {
      get
      {
        return this.triggerKey;
      }
      set
      {
        this.triggerKey = value;
      }
    }

    public UIController.ScreenTypes TargetScreens
    {
      get
      {
        return this.targetScreens;
      }
      set
      {
        this.targetScreens = value;
      }
    }

    public bool Permanent
    {
      get
      {
        return this.permanent;
      }
      set
      {
        this.permanent = value;
      }
    }

    #endregion

    #region [Initialization]

    public NewsModel()
    {
      this.type = NewsTypes.Monetization;
      this.timing = new TimingProperty();
      this.shortAnounce = string.Empty;

      // Enum.GetValues returns a plain Array of boxed values, which is why each element is cast
      // back to SystemLanguage below.
      Array systemLanguages = Enum.GetValues(typeof(SystemLanguage));

      foreach (var sl in systemLanguages)
      {
        this.targetLanguages.Add((SystemLanguage)sl);
      }
    }

    #endregion

  }
}
