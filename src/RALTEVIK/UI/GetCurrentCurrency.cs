/*
 * Shows one wallet currency amount in a Text and keeps it in step with the wallet. Awake reads the
 * amount and subscribes to currency changes. A change event for this currency, or enabling while
 * the shown value differs from the wallet, calls ScaleValue. ScaleValue either tweens the number
 * or sets it at once. currencyValue holds the number last shown, not the wallet total.
 */
using System.Globalization;
using RALTEVIK;
using PrilaVo.Framework.Systems;
using PeldaTia;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    public class GetCurrentCurrency : MonoBehaviour
    {
        #region prop

        [SerializeField] Currency currency = default;

        [SerializeField] bool smoothChange = true;

        [SerializeField] float changeTime = 1f;

        int currentValue = 0;

        Text currentText = null;

        private int currencyValue;

        #endregion

        #region setup

        private void Awake()
        {
            if (currentText == null)
            {
                currentText = GetComponent<Text>();
            }

            currencyValue = PlayerDataManager.GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(currency);
            currentText.text = currencyValue.ToString();

            // The subscription lasts until OnDestroy, not just while the component is enabled.
            PlayerDataManager.OnChangeCurrencyAmount += PlayerDataManager_OnChangeCurrencyAmount;
        }

        private void OnEnable()
        {
            if (currencyValue != PlayerDataManager.GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(currency))
            {
                ScaleValue();
            }
        }

        private void OnDestroy()
        {
            PlayerDataManager.OnChangeCurrencyAmount -= PlayerDataManager_OnChangeCurrencyAmount;
        }

        #endregion

        #region functional

        private void PlayerDataManager_OnChangeCurrencyAmount(Currency curr, int amount)
        {
            if (currency == curr)
            {
                ScaleValue();
            }
        }

        /// <summary>
        /// Tween step callback; the cast truncates, so 12.7 shows as 12. Updating currencyValue
        /// means a later tween starts from the number on screen.
        /// </summary>
        private void OnChangeValue(float end)
        {
            currencyValue = (int)end;
            currentText.text = currencyValue.ToString();
        }


        private void ScaleValue()
        {
            if (smoothChange)
            {
                // Tweens from the shown value to the current wallet amount over changeTime
                // seconds, stepping through OnChangeValue.
                LeanTween.value(gameObject, OnChangeValue, currencyValue, PlayerDataManager.GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(currency),
                    changeTime);
            }
            else
            {
                currencyValue = PlayerDataManager.GetPlayerAvatar().Avatar.Wallet.GetCurrencyAmount(currency);
                // This path formats with the en-GB culture, while the tween path uses the default
                // ToString.
                currentText.text = currencyValue.ToString(CultureInfo.GetCultureInfo("en-GB"));
            }
        }

        #endregion
    }
}
