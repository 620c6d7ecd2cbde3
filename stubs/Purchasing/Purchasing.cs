// Stands in for Unity IAP (UnityEngine.Purchasing) and the Google Play billing behind it. The store
// answers unpaid: every purchase fails, unless a test itself calls StandIn.Billing.ApproveNextPurchase().
// Initialization waits until the device is online, as Unity IAP does; answers come on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ProductUnavailable,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition aDefinition)
        {
            definition = aDefinition;
        }

        public ProductDefinition definition { get; private set; }

        public bool hasReceipt
        {
            get { return receipt != null; }
        }

        public string receipt { get; internal set; }

        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] aProducts)
        {
            all = aProducts;
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product aProduct)
        {
            purchasedProduct = aProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // Every module passed in is ignored here, and the builder keeps only its product list,
            // whereas Unity IAP uses the modules to choose which store to talk to.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandIn.Billing store = new StandIn.Billing(listener, builder.products.Select(d => new Product(d)).ToArray());
            Later.When(() => !Later.Offline, () =>
            {
                Engine.WriteLog("[Billing] Initialized with " + store.products.all.Length + " products");
                // This stub never calls OnInitializeFailed and reports success even with no
                // products, unlike Unity IAP, which reports a failure when no products are
                // available.
                listener.OnInitialized(store, store);
            });
        }
    }
}

namespace UnityEngine.Purchasing.StandIn
{
    /// <summary>
    /// The store behind one initialization: controller and extensions.
    /// </summary>
    public class Billing : IStoreController, IExtensionProvider
    {
        private static bool approveNext;
        private readonly IStoreListener listener;

        /// <summary>
        /// For tests only: the next purchase is paid.
        /// </summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        internal Billing(IStoreListener aListener, Product[] aProducts)
        {
            listener = aListener;
            products = new ProductCollection(aProducts);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            Product product = products.WithID(productId);
            Later.Call(() =>
            {
                if (product == null)
                {
                    Engine.WriteLog("[Billing] Unknown product " + productId);
                    listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
                }
                else if (Later.Offline)
                {
                    Fail(product, PurchaseFailureReason.PurchasingUnavailable);
                }
                else if (!approveNext)
                {
                    Fail(product, PurchaseFailureReason.PaymentDeclined);
                }
                else
                {
                    approveNext = false;
                    product.transactionID = Guid.NewGuid().ToString("N");
                    // The receipt carries only Store and TransactionID, with no Payload field,
                    // unlike the unified receipts of Unity IAP.
                    product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + product.transactionID + "\"}";
                    Engine.WriteLog("[Billing] Purchased " + productId);
                    // The listener's answer is ignored here, so a Pending result is never
                    // delivered again, unlike Unity IAP, which keeps resending unconfirmed
                    // purchases.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            });
        }

        private void Fail(Product aProduct, PurchaseFailureReason aReason)
        {
            Engine.WriteLog("[Billing] Purchase of " + aProduct.definition.id + " failed: " + aReason);
            listener.OnPurchaseFailed(aProduct, aReason);
        }
    }
}
