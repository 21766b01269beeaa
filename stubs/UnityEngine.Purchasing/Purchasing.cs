// Stand-in for UnityEngine.Purchasing, the app store: products, the store listener and controller,
// and the purchase arguments. The store answers unpaid: every purchase fails with PaymentDeclined,
// unless a test itself called StandInStore.ApproveNextPurchase, which lets exactly one purchase
// through with the receipt the test gave.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Purchasing runs in this process: Initialize gives the listener a controller at once, and
	/// each purchase either fails or is processed before InitiatePurchase returns, using up the
	/// single approved receipt.
	/// </summary>
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
		public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; internal set; } = "";
		public string localizedTitle { get; internal set; } = "";
		public string localizedDescription { get; internal set; } = "";
		public string isoCurrencyCode { get; internal set; } = "";
		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(); }
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Always true here, where in Unity IAP it is false for products the store did not return.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public bool hasReceipt { get { return receipt != null; } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		readonly List<Product> products = new List<Product>();
		internal ProductCollection(IEnumerable<ProductDefinition> definitions) { foreach (ProductDefinition d in definitions) products.Add(new Product(d)); }
		public Product WithID(string id) { return products.Find(p => p.definition.id == id); }
		public Product WithStoreSpecificID(string id) { return products.Find(p => p.definition.storeSpecificId == id); }
		public Product[] all { get { return products.ToArray(); } }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class IDs : Dictionary<string, string>
	{
		public void Add(string id, params string[] stores) { foreach (string s in stores) this[s] = id; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
		public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			string specific = id;
			// Takes the first store's id whatever the platform, where Unity IAP uses the id listed
			// for the store in use.
			foreach (string v in storeIDs.Values) { specific = v; break; }
			products.Add(new ProductDefinition(id, specific, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>Initializes at once: the listener gets a controller of the configured products.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitialized(new StandInStore(listener, builder.products), new StandInStore.Extensions());
		}
	}

	/// <summary>The store: a purchase is declined unless a test approved the next one.</summary>
	public class StandInStore : IStoreController
	{
		internal class Extensions : IExtensionProvider { }

		static string approvedReceipt;
		readonly IStoreListener listener;
		readonly ProductCollection productList;

		internal StandInStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
		{
			this.listener = listener;
			productList = new ProductCollection(definitions);
		}

		/// <summary>For a test: the next purchase succeeds with that receipt (once).</summary>
		public static void ApproveNextPurchase(string receipt) { approvedReceipt = receipt; }

		public ProductCollection products { get { return productList; } }
		public void InitiatePurchase(string productId) { InitiatePurchase(productList.WithID(productId)); }
		public void InitiatePurchase(Product product)
		{
			if (product == null) return;
			if (approvedReceipt == null) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
			product.receipt = approvedReceipt;
			product.transactionID = Guid.NewGuid().ToString("N");
			approvedReceipt = null;
			// The returned Complete or Pending is ignored, where Unity IAP keeps a Pending
			// purchase open until ConfirmPendingPurchase, which does nothing here.
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}
		public void ConfirmPendingPurchase(Product product) { }
	}
}
