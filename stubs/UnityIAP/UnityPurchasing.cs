// Stand-in for the Unity IAP plug-in: a store that knows every product and declines every payment,
// unless a test has set StandInPays.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        static UnityPurchasing()
        {
            UnityPlayer.Resetting += () => StandInPays = false;
        }

        /// <summary>
        /// For tests only: while true, InitiatePurchase is paid and ProcessPurchase runs; while false
        /// (the default, and after UnityPlayer.Reset) every purchase fails with PaymentDeclined.
        /// </summary>
        public static bool StandInPays { get; set; }

        /// <summary>Reports OnInitialized at once, with every product of the builder available.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("[IAP] initialized with " + builder.Products.Count + " products");
            listener.OnInitialized(new StoreController(listener, builder.Products), new ExtensionProvider());
        }
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            Products.Add(new ProductDefinition(id));
            return this;
        }
    }

    internal class StoreController : IStoreController
    {
        private readonly IStoreListener listener;

        public StoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection(definitions);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (UnityPurchasing.StandInPays)
            {
                Debug.Log("[IAP] " + product.definition.id + " paid (set by a test)");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                Debug.Log("[IAP] " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }

    internal class ExtensionProvider : IExtensionProvider, IAppleExtensions
    {
        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(System.Action<bool> callback)
        {
            Debug.Log("[IAP] nothing to restore");
            callback(false);
        }
    }
}
