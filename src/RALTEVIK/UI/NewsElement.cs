/*
 * Displays one news card from a NewsProfile. Optional text, banner and button references are
 * filled only when assigned. The action button appears only when the news has a URL. Clicking it
 * opens that URL and records the news id through SetNewsStatus. Closing raises OnClose and then
 * destroys the card.
 */
using System;
using PrilaVo.Framework.Data.Profiles.News;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class NewsElement : MonoBehaviour
    {
        [Header("Main content")]
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Text descriptionText;
        [Header("Banner content:")]
        [SerializeField]
        private Text shortAnounce;
        [SerializeField]
        private Image announceBanner;
        [Header("Actions:")]
        [SerializeField]
        private Button actionButton;
        [SerializeField]
        private Text actionButtonText;
        [SerializeField]
        private Button closeButton;

        private NewsProfile profile;
        public NewsProfile Profile { get { return profile; } }

        public event Action OnClose;

        private void Awake()
        {
            // Unity's overloaded bool check treats destroyed or unassigned components as false.
            if (actionButton)
            {
                actionButton.onClick.AddListener(ActionButton_OnClick);
            }
            if (closeButton != null)
                closeButton.onClick.AddListener(CloseButton_OnClick);
        }
        public void Init(NewsProfile profile)
        {
            this.profile = profile;
            //Image
            icon.sprite = profile.GetSprite(SpriteUsageTypes.StoreUI);

            if (nameText)
            {
                nameText.text = profile.GetLocalizedName();
            }
            if (descriptionText)
            {
                descriptionText.text = profile.GetLocalizedDescription();
            }

            if (shortAnounce)
            {
                shortAnounce.text = LocalizationUtility.GetText(profile.Model.ShortAnounce);
            }
            if (announceBanner)
            {
                announceBanner.sprite = profile.GetSprite(SpriteUsageTypes.CombatUI);
            }
            if (actionButton)
            {
                // An empty or null URL hides the action button.
                actionButton.gameObject.SetActive(!string.IsNullOrEmpty(profile.Model.ActionButtonUrl));
            }
            if (actionButtonText)
            {
                actionButtonText.text = LocalizationUtility.GetText(profile.Model.ActionButtonText);
            }
        }
        public void ActionButton_OnClick()
        {
            Application.OpenURL(profile.Model.ActionButtonUrl);
            // Recorded after opening the link; NewsList hides non-permanent news whose status is
            // set.
            PlayerDataManager.SetNewsStatus(profile.Id);
        }

        private void CloseButton_OnClick()
        {
            // Raised before Destroy, whose effect is deferred until the end of the frame.
            OnClose?.Invoke();
            Destroy(gameObject);
        }
    }
}
