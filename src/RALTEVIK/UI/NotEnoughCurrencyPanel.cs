/*
 * Offers in-app purchases when the player lacks a currency: one offer sized for the needed amount
 * and the largest offer for that currency. Purchase clicks on either IAPElement add a loader job,
 * and the IAPListener's complete or failed callback removes it. Any of the three buttons hides the
 * panel. Awake wires everything, so an IAPListener must already exist in the scene.
 */
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using RALTEVIK.UI.Bank;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using PrilaVo.Framework.Systems;

namespace RALTEVIK.UI
{
    public class NotEnoughCurrencyPanel : MonoBehaviour
    {
        [SerializeField]
        private IAPElement fitIapSlot;
        [SerializeField]
        private IAPElement expensiveIapSlot;

        [SerializeField]
        private Button buyFitIapButton;
        [SerializeField]
        private Button buyExpensiveIapSlot;
        [SerializeField]
        private Button cancelButton;

        private LoaderJob loaderJob;

        private void Awake()
        {
            Init();
        }
        private void Init()
        {
            // Buy buttons only close the panel here; purchases start through the elements'
            // OnClickPurchaseButton events.
            buyFitIapButton.onClick.AddListener(ClosePanel);
            buyExpensiveIapSlot.onClick.AddListener(ClosePanel);
            cancelButton.onClick.AddListener(ClosePanel);
            fitIapSlot.OnClickPurchaseButton += ElementOnClickPurchaseButton;
            expensiveIapSlot.OnClickPurchaseButton += ElementOnClickPurchaseButton;

            IAPListener listener = FindObjectOfType<IAPListener>();
            // The listener is found once at Awake; a missing one makes these lines throw.
            listener.onPurchaseComplete.AddListener(this.OnCompletePurchase);
            listener.onPurchaseFailed.AddListener(this.OnFailedPurchase);
        }

        private void OpenPanel()
        {
            gameObject.SetActive(true);
        }

        private void ClosePanel()
        {
            gameObject.SetActive(false);
        }

        private void ElementOnClickPurchaseButton(IAPElement element)
        {
            // The field keeps only the latest job, and that is the job the purchase callbacks
            // remove.
            loaderJob = new LoaderJob(false, "Processing...", 10, "Error@UIText");
            LoaderScreenController.AddJob(loaderJob);
        }
        private void OnFailedPurchase(Product arg0, PurchaseFailureReason arg1)
        {
            LoaderScreenController.RemoveJob(loaderJob);
        }

        private void OnCompletePurchase(Product arg0)
        {
            LoaderScreenController.RemoveJob(loaderJob);
        }


        public void ShowNotEnoughCurrencyPanel(PeldaTia.Currency currency, int amount)
        {
            // Without a fitting offer the panel stays closed; otherwise the lookup runs a second
            // time for Init.
            if (PlayerDataManager.GetFittingIap(currency, amount) == null) return;
            fitIapSlot.Init(PlayerDataManager.GetFittingIap(currency, amount));
            // The second slot ignores the amount and shows the most capable offer for the
            // currency.
            expensiveIapSlot.Init(PlayerDataManager.GetMostCapableIap(currency));
            OpenPanel();
        }
    }
}
