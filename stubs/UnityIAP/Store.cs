// Stand-in for the Unity IAP plug-in: the store listener, controller and extension interfaces.
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Has no values here; Unity IAP's enum names causes such as PurchasingUnavailable.
    /// </summary>
    public enum InitializationFailureReason
    {
    }

    // The stand-in only ever declines payment.
    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        /// <summary>
        /// Unity IAP also has Pending, which this stub lacks.
        /// </summary>
        Complete
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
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

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        /// <summary>The stand-in reports false: nothing to restore.</summary>
        void RestoreTransactions(Action<bool> callback);
    }
}
