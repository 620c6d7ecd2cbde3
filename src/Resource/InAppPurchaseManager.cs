/*
 * Reads the product list from a JSON text asset, registers each ID with Unity Purchasing and waits
 * for the store to call back through IStoreListener. Once OnInitialized hands over the controller,
 * Purchase forwards to it. ProcessPurchase and OnPurchaseFailed map the store's product ID back to
 * the GameProduct and raise the matching event. Initialize must run first, and until the store
 * answers any purchase fails at once.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Resource
{
    /// <summary>
    /// Sells the products of the catalogue in Resources (StoreProducts) through the store and
    /// reports purchases, failures and restorations.
    /// </summary>
    public class InAppPurchaseManager : Singleton<InAppPurchaseManager>, IStoreListener
    {
        /// <summary>
        /// The asset's JSON shape: an object with a "products" array of GameProduct fields.
        /// </summary>
        [Serializable]
        private class Catalogue
        {
            public GameProduct[] products;
        }

        #region Fields

        [SerializeField]
        private string catalogueResourcePath = "StoreProducts";

        /// <summary>
        /// Null until Initialize; it also marks that Initialize has run, and is set even when the
        /// asset is missing.
        /// </summary>
        private GameProduct[] gameProducts;
        /// <summary>
        /// Stays null when initialization fails, so each Purchase then raises OnPurchaseFailure.
        /// </summary>
        private IStoreController storeController;

        public event Action<GameProduct> OnPurchaseComplete;
        public event Action<GameProduct> OnPurchaseFailure;
        public event Action<bool> OnPurchaseRestored;

        #endregion

        #region Properties

        /// <summary>
        /// The store's products; empty until the store is initialized.
        /// </summary>
        public Product[] StoreProducts
        {
            get { return storeController != null ? storeController.products.all : new Product[0]; }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Loads the catalogue and starts the store's initialization; runs once.
        /// </summary>
        public override void Initialize()
        {
            if (gameProducts != null)
            {
                return;
            }

            TextAsset catalogue = Resources.Load<TextAsset>(catalogueResourcePath);
            if (catalogue == null)
            {
                Debug.LogError("[InAppPurchaseManager] No product catalogue at " + catalogueResourcePath);
                // An empty array stops later calls from retrying and makes every GetGameProduct
                // return null; the store is never started.
                gameProducts = new GameProduct[0];
                return;
            }
            gameProducts = JsonUtility.FromJson<Catalogue>(catalogue.text).products;

            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (GameProduct product in gameProducts)
            {
                // Ad removal is bought once and kept by the store; clams and shark points can be
                // bought again and again.
                builder.AddProduct(product.ID, product.Type == GameProductType.AdRemoval ? ProductType.NonConsumable : ProductType.Consumable);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public GameProduct GetGameProduct(string aID)
        {
            // Null before Initialize or for an unknown ID; with duplicate IDs the first entry
            // wins.
            return gameProducts == null ? null : Array.Find(gameProducts, (p) => { return p.ID == aID; });
        }

        /// <summary>
        /// Buys the product; OnPurchaseComplete or OnPurchaseFailure tells the outcome.
        /// </summary>
        public void Purchase(string aID)
        {
            if (storeController == null)
            {
                Debug.LogWarning("[InAppPurchaseManager] The store is not initialized.");
                // The failure event carries null when the ID is not in the catalogue.
                RaisePurchaseFailure(GetGameProduct(aID));
                return;
            }

            storeController.InitiatePurchase(aID);
        }

        /// <summary>
        /// Google Play hands earlier purchases to ProcessPurchase when the store initializes, so the
        /// Android build has nothing to ask for (OptionsUI hides the restore button).
        /// </summary>
        public void RestorePurchases()
        {
        }

        #endregion

        #region Store Listener

        public void OnInitialized(IStoreController aController, IExtensionProvider aExtensions)
        {
            storeController = aController;
        }

        public void OnInitializeFailed(InitializationFailureReason aError)
        {
            Debug.LogWarning("[InAppPurchaseManager] Store initialization failed: " + aError);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs aArgs)
        {
            GameProduct product = GetGameProduct(aArgs.purchasedProduct.definition.id);
            // A purchase whose ID is not in the catalogue grants nothing but is still confirmed
            // below.
            if (product != null && OnPurchaseComplete != null)
            {
                OnPurchaseComplete(product);
            }
            // Complete tells the store the purchase is done, so it is not handed to
            // ProcessPurchase again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product aProduct, PurchaseFailureReason aReason)
        {
            Debug.LogWarning("[InAppPurchaseManager] Purchase failed: " + aReason);
            // The store may report a failure without a product; listeners then get null.
            RaisePurchaseFailure(aProduct != null ? GetGameProduct(aProduct.definition.id) : null);
        }

        #endregion

        #region Private Functions

        private void RaisePurchaseFailure(GameProduct aProduct)
        {
            if (OnPurchaseFailure != null)
            {
                OnPurchaseFailure(aProduct);
            }
        }

        #endregion
    }
}
