/*
 * Stands in for the store and billing service (UnityEngine.Purchasing). Initialize hands the listener
 * a controller holding the configured products, all available. Billing answers unpaid: every purchase
 * prints "store <product id> failed" and ends in OnPurchaseFailed; nothing is ever paid.
 */
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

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

	public interface IExtensionProvider { }

	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string key);
	}

	public class ProductDefinition
	{
		public string id { get; set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; set; }
		public bool availableToPurchase { get; set; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; set; }
	}

	public class ProductCollection
	{
		internal List<Product> all = new List<Product>();

		public Product WithID(string id)
		{
			return all.Find(p => p.definition.id == id);
		}
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal ProductCollection products = new ProductCollection();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		// The only store configuration asked for is Google Play's; its key checks receipts, and none come.
		public T Configure<T>()
		{
			// Returns the builder itself, so any T it does not implement throws
			// InvalidCastException here, unlike Unity, which returns that store's own
			// configuration object.
			return (T)(object)this;
		}

		void IGooglePlayConfiguration.SetPublicKey(string key)
		{
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.all.Add(new Product { definition = new ProductDefinition { id = id }, availableToPurchase = true });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Calls OnInitialized before Initialize returns and never calls OnInitializeFailed,
			// unlike Unity, where initialization completes later through the listener.
			listener.OnInitialized(new StoreController { listener = listener, products = builder.products }, new Extensions());
		}

		class Extensions : IExtensionProvider { }

		class StoreController : IStoreController
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product product)
			{
				Engine.Report("store " + product.definition.id + " failed");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
