/*
 * Stand-in for the billing service (UnityEngine.Purchasing). There is no store account here:
 * Initialize answers the listener's OnInitialized with the products that the builder names, none
 * with a receipt, and every purchase is answered with OnPurchaseFailed and a declined payment. It
 * never reports a product as paid; only a test can build a paid product, with its own controller.
 */
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { }

	public interface IPurchasingModule { }

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public class ProductDefinition
	{
		public string id { get; private set; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
		}
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; private set; }
		public string isoCurrencyCode { get; private set; }

		public ProductMetadata(decimal localizedPrice, string isoCurrencyCode)
		{
			this.localizedPrice = localizedPrice;
			this.isoCurrencyCode = isoCurrencyCode;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public string receipt { get; private set; }
		public bool availableToPurchase { get; private set; }

		public Product(ProductDefinition definition, ProductMetadata metadata, string receipt, bool availableToPurchase)
		{
			this.definition = definition;
			this.metadata = metadata;
			this.receipt = receipt;
			this.availableToPurchase = availableToPurchase;
		}

		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection
	{
		List<Product> _all;

		public ProductCollection(List<Product> all) { _all = all; }

		public Product WithID(string id)
		{
			return _all.Find(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>The store's price for every product, in its test currency.</summary>
		const decimal Price = 0.99m;

		class Store : IStoreController, IExtensionProvider
		{
			public IStoreListener listener;
			public ProductCollection products { get; set; }

			public void InitiatePurchase(Product product)
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			List<Product> products = builder.products.ConvertAll(d => new Product(d, new ProductMetadata(Price, "USD"), null, true));
			Store store = new Store { listener = listener, products = new ProductCollection(products) };
			listener.OnInitialized(store, store);
		}
	}
}
