/*
 * Shows one altar totem's activation price, currency icon and stat bonus, and lets the player pay
 * to activate it. Init refreshes the view on every enable and after a successful activation. The
 * click handler checks the balance, activates the altar, charges the player and saves. The pressed
 * flag keeps the button hidden after a purchase until the next scene load clears it.
 */
using System.Linq;
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class ArenaAltarElement : MonoBehaviour
    {
        [SerializeField] private int totemId;

        [SerializeField] private Color32 defaultColor = new Color32(0, 0, 0, 255);
        [SerializeField] private Color32 activeColor = new Color32(255, 0, 0, 255);

        [SerializeField] private Text costText;
        [SerializeField] private Image currencyIcon;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Button activateButton;

        [Space(10)]
        [SerializeField] private Image statIcon;

        /// <summary>
        /// Set after a purchase and cleared on each scene load, so the button can appear again.
        /// </summary>
        private bool pressed;

        private void OnEnable()
        {
            Init();
        }

        private void Awake()
        {
            activateButton.onClick.AddListener(ActivateButton_OnClick);

            // sceneLoaded is a static event, so OnDestroy removes this handler to keep it from
            // reaching a destroyed component.
            SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
        }

        private void SceneManagerOnSceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            pressed = false;
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
        }

        private void ActivateButton_OnClick()
        {
            var totemProfile = EntityProfilesDb.GetProfile(totemId) as TotemProfile;

            // ActivationPrice is a pair: First is the currency type and Second is the amount.
            var bal = PlayerDataManager.GetCurrency(totemProfile.Totem.ActivationPrice.First);

            // If the player has too little of that currency, the click does nothing.
            if (bal >= totemProfile.Totem.ActivationPrice.Second)
            {
                if (PlayerDataManager.TryActivateAltar(totemProfile))
                {
                    Init();
                }

                pressed = true;
                activateButton.gameObject.SetActive(false);

                PlayerDataManager.RemoveCurrency(totemProfile.Totem.ActivationPrice.First, totemProfile.Totem.ActivationPrice.Second);

                PlayerDataManager.Save();
            }
            
        }

        private void Init()
        {
            TotemProfile totemProfile = EntityProfilesDb.GetProfile(totemId) as TotemProfile;

            costText.text = totemProfile.Totem.ActivationPrice.Second.ToString();

            // First throws if no currency profile matches the price's currency type.
            var currencyProfile = EntityProfilesDb
                .GetProfiles<CurrencyProfile>()
                .First(x => x.Currency.CurrencyType == totemProfile.Totem.ActivationPrice.First);

            currencyIcon.sprite = currencyProfile.GetSprite(SpriteUsageTypes.StoreUI);

            // Modifier.Second is a fraction, so 0.15 is shown as +15%.
            descriptionText.text = string.Format("+{0}%", (totemProfile.Totem.Modifier.Second*100));

            var result = PlayerDataManager.GetAltarStatus(totemProfile);

            if (result)
            {
                statIcon.color = activeColor;
                descriptionText.color = activeColor;
            }
            else
            {
                statIcon.color = defaultColor;
                descriptionText.color = defaultColor;
            }

            // The button shows only while the altar is inactive and no purchase has happened since
            // the last scene load.
            activateButton.gameObject.SetActive(!result && !pressed);
        }
    }
}
