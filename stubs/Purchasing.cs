// Stands in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension): a store that initializes with the products the ConfigurationBuilder was given; a purchase answers unpaid unless a test's own call marked that product paid.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule
	{
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public enum PurchaseProcessingResult
	{
		Pending
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return instance;
		}
	}

	/// <summary> A product's ids by store. </summary>
	public class IDs
	{
		internal readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				ids[store] = id;
			}
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The stand-in is the store of the first id given.
			products.Add(new ProductDefinition(id, storeIDs.ids.Values.FirstOrDefault() ?? id));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public bool enabled { get; private set; }

		public ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			enabled = true;
		}
	}

	/// <summary> The store's text and price of a product: every product costs 0.99 EUR here. </summary>
	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }

		public ProductMetadata(string title)
		{
			localizedTitle = title;
			localizedPrice = 0.99m;
			isoCurrencyCode = "EUR";
			localizedPriceString = "0.99 EUR";
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		public string receipt { get; internal set; }

		public Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata(definition.id);
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		public ProductCollection(Product[] all)
		{
			this.all = all;
		}

		public Product WithID(string id)
		{
			return System.Array.Find(all, p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		public PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);

		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	/// <summary>
	/// The store the game talks to. Purchases answer at once: unpaid, or, for a product a test
	/// marked paid, handed to ProcessPurchase and kept pending until confirmed.
	/// </summary>
	public class FakeStore : IStoreController, IExtensionProvider
	{
		/// <summary> Set by a test: the next initialization fails. </summary>
		public static bool FailNextInitialization;

		/// <summary> The store of the last initialization. </summary>
		public static FakeStore Current { get; private set; }

		readonly IStoreListener listener;
		readonly List<string> paid = new List<string>();
		int transactions;

		public FakeStore(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			products = new ProductCollection(definitions.ConvertAll(d => new Product(d)).ToArray());
			Pending = new List<Product>();
		}

		public ProductCollection products { get; private set; }

		/// <summary> Purchases processed and not yet confirmed. </summary>
		public List<Product> Pending { get; private set; }

		/// <summary> A test's own call: the player pays for this product. </summary>
		public void MarkPaid(string productId)
		{
			paid.Add(productId);
		}

		public void InitiatePurchase(Product product)
		{
			if (!paid.Contains(product.definition.id))
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}

			product.receipt = "FakeStore transaction " + ++transactions;

			if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
			{
				Pending.Add(product);
			}
		}

		public void ConfirmPendingPurchase(Product product)
		{
			Pending.Remove(product);
		}

		internal void Initialize()
		{
			Current = this;

			if (FailNextInitialization)
			{
				FailNextInitialization = false;
				listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
				return;
			}

			listener.OnInitialized(this, this);
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			new FakeStore(listener, builder.products).Initialize();
		}
	}
}
