// Stand-ins for the services that cannot be had here: Unity Ads, Unity IAP and GameAnalytics.
// Each prints what it is asked to do.
using System;
using UnityEngine.Events;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Ads are ready and each one finishes when shown.</summary>
    public static class Advertisement
    {
        /// <summary>Only a test's own call makes no ad ready.</summary>
        public static bool ready = true;

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId, ShowOptions options = null)
        {
            Debug.Log("Ad shown: " + placementId);
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductMetadata
    {
        public string localizedTitle;
    }

    public class Product
    {
        public ProductMetadata metadata = new ProductMetadata();
    }

    /// <summary>A tap buys the product from the store, which answers unpaid.</summary>
    public class IAPButton : MonoBehaviour
    {
        /// <summary>Only a test's own call sets the store to paid.</summary>
        public static bool paid;

        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        void OnMouseDown()
        {
            var product = new Product { metadata = { localizedTitle = productId } };
            Debug.Log("Store: " + productId + (paid ? " paid" : " not paid"));
            if (paid)
                onPurchaseComplete.Invoke(product);
            else
                onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType { Source, Sink }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) => Console.WriteLine("Analytics: " + eventName);

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) =>
            Console.WriteLine($"Analytics: {flowType} {amount} {currency} {itemType} {itemId}");

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType) =>
            Console.WriteLine($"Analytics: business {amount} {currency} {itemType} {itemId} {cartType}");
    }
}
