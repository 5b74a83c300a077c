// Stand-in for Unity IAP's codeless IAPButton and IAPListener: a click asks StoreStandIn to buy the button's product.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
	public class IAPButton : MonoBehaviour
	{
		public enum ButtonType { Purchase, Restore }

		public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
		public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

		public string productId;
		public ButtonType buttonType = ButtonType.Purchase;
		public Text priceText;
		public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
		public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

		void Start()
		{
			var button = GetComponent<Button>();
			if (buttonType == ButtonType.Purchase && button != null)
			{
				button.onClick.AddListener(PurchaseProduct);
			}
		}

		public void PurchaseProduct()
		{
			StoreStandIn.InitiatePurchase(this, productId);
		}
	}

	// Receives the result of every purchase, whichever button asked for it.
	public class IAPListener : MonoBehaviour
	{
		public IAPButton.OnPurchaseCompletedEvent onPurchaseComplete = new IAPButton.OnPurchaseCompletedEvent();
		public IAPButton.OnPurchaseFailedEvent onPurchaseFailed = new IAPButton.OnPurchaseFailedEvent();
	}
}
