// Stand-in for Unity IAP (UnityEngine.Purchasing): a plain replacement so the game's scripts run
// without the engine or a store. It answers unpaid: every purchase fails with a declined reason,
// unless a test's own call to BillingTestControl.PayNextPurchase makes the next one paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	// The reason Initialize gives while a test has made the store unavailable
	// (BillingTestControl.StoreUnavailable).
	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }

		internal ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get; private set; }

		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		readonly List<Product> all = new List<Product>();

		internal void Add(Product product)
		{
			all.Add(product);
		}

		// An id never added to the builder is not found (null).
		public Product WithID(string id)
		{
			foreach (Product p in all)
				if (p.definition.id == id)
					return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}
	}

	public class StandardPurchasingModule
	{
		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<string> productIds = new List<string>();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		// The product type does not change how the stand-in answers.
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!productIds.Contains(id))
				productIds.Add(id);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Answers at once: listener.OnInitialized with one product per id added, the store-specific
		// id equal to the id; OnInitializeFailed when a test has made the store unavailable.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (BillingTestControl.StoreUnavailable)
			{
				listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
				return;
			}
			var controller = new StoreController(listener);
			foreach (string id in builder.productIds)
				controller.products.Add(new Product(new ProductDefinition(id, id)));
			listener.OnInitialized(controller, new ExtensionProvider());
		}
	}

	class ExtensionProvider : IExtensionProvider
	{
	}

	class StoreController : IStoreController
	{
		readonly IStoreListener listener;
		readonly ProductCollection collection = new ProductCollection();

		internal StoreController(IStoreListener listener)
		{
			this.listener = listener;
		}

		public ProductCollection products
		{
			get { return collection; }
		}

		// Answers at once, to the listener given to Initialize: unpaid (OnPurchaseFailed, declined)
		// unless a test has called BillingTestControl.PayNextPurchase.
		public void InitiatePurchase(Product product)
		{
			BillingTestControl.Purchases.Add(product.definition.id);
			if (BillingTestControl.TakePaid())
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			else
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}
}
