// Stand-in for the app store behind Unity IAP: every purchase answers unpaid (PaymentDeclined) from the player loop once the
// asking call has returned, unless a test has called CompleteNextPurchase(productId) first.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class StoreStandIn
	{
		static readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
		static readonly List<string> paid = new List<string>();
		static readonly List<(IAPButton button, Product product)> pending = new List<(IAPButton, Product)>();
		static StoreStandInRunner runner;

		// Product ids asked for, in order (tests).
		public static readonly List<string> Requests = new List<string>();

		public static Product GetProduct(string productId)
		{
			if (!products.TryGetValue(productId, out var product))
			{
				products[productId] = product = new Product(new ProductDefinition(productId, ProductType.Consumable));
			}
			return product;
		}

		// Test hook: the next purchase of this product succeeds.
		public static void CompleteNextPurchase(string productId) { paid.Add(productId); }

		public static void InitiatePurchase(IAPButton button, string productId)
		{
			Requests.Add(productId);
			if (runner == null)
			{
				pending.Clear();
				var go = new GameObject("~Store");
				Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<StoreStandInRunner>();
			}
			pending.Add((button, GetProduct(productId)));
		}

		internal static void Answer()
		{
			var answers = pending.ToArray();
			pending.Clear();
			foreach (var (button, product) in answers)
			{
				bool success = paid.Remove(product.definition.id);
				if (button != null)
				{
					if (success) button.onPurchaseComplete?.Invoke(product);
					else button.onPurchaseFailed?.Invoke(product, PurchaseFailureReason.PaymentDeclined);
				}
				foreach (var listener in Object.FindObjectsOfType<IAPListener>())
				{
					if (success) listener.onPurchaseComplete?.Invoke(product);
					else listener.onPurchaseFailed?.Invoke(product, PurchaseFailureReason.PaymentDeclined);
				}
			}
		}
	}

	// Hidden player-loop component that answers the purchases asked for.
	public class StoreStandInRunner : MonoBehaviour
	{
		void Update() { StoreStandIn.Answer(); }
	}
}
