// Stand-in for the OpenIAB app store plug-in (OnePF): every purchase fails unpaid unless a test sets OpenIAB.payForTests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
    public class Purchase
    {
        public string ItemType { get; set; }
        public string Sku { get; set; }
        public string OriginalJson { get; set; }
        public string Signature { get; set; }
        public string Receipt { get; set; }
    }

    public static class OpenIABEventManager
    {
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void PurchaseSucceeded(Purchase p) { purchaseSucceededEvent?.Invoke(p); }
        internal static void PurchaseFailed(int code, string message) { purchaseFailedEvent?.Invoke(code, message); }
        internal static void ConsumeSucceeded(Purchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
        internal static void ConsumeFailed(string message) { consumePurchaseFailedEvent?.Invoke(message); }
    }

    public static class OpenIAB
    {
        // Only tests set this: no player pays here.
        public static bool payForTests;
        public static readonly List<Purchase> consumed = new List<Purchase>();
        static int orders;

        public static void purchaseProduct(string sku)
        {
            if (!payForTests || string.IsNullOrEmpty(sku))
            {
                Debug.Log("store: purchase of " + sku + " failed: not paid");
                OpenIABEventManager.PurchaseFailed(1, "not paid");
                return;
            }
            orders++;
            // The order id, receipt and signature are made up here and would not verify as a real
            // store's do.
            string json = "{\"orderId\":\"test." + orders + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0}";
            var purchase = new Purchase { ItemType = "inapp", Sku = sku, OriginalJson = json, Signature = "sig." + orders, Receipt = json };
            Debug.Log("store: purchased " + sku);
            OpenIABEventManager.PurchaseSucceeded(purchase);
        }

        public static void consumeProduct(Purchase purchase)
        {
            if (purchase == null || string.IsNullOrEmpty(purchase.OriginalJson) || consumed.Exists(p => p.OriginalJson == purchase.OriginalJson))
            {
                OpenIABEventManager.ConsumeFailed("not owned");
                return;
            }
            // Consumption is only recorded in this list, whereas the real plug-in reports it to
            // the store.
            consumed.Add(purchase);
            OpenIABEventManager.ConsumeSucceeded(purchase);
        }
    }
}
