// Stand-in for the OnePF in-app billing service (not its code). It answers unpaid: billing is
// supported, an inventory query finds no purchases and a purchase fails. Only a test's own call
// to MarkPaid makes a product paid; then its purchase succeeds. Nothing in the example calls it.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public static class OpenIAB_Android { public const string STORE_GOOGLE = "com.google.play"; }

    public class Options { public Dictionary<string, string> storeKeys = new Dictionary<string, string>(); }

    public class Purchase { public string Sku; }

    public class Inventory
    {
        readonly List<Purchase> purchases = new List<Purchase>();
        public List<Purchase> GetAllPurchases() { return purchases; }
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;
        public static event Action<string> transactionRestoredEvent;
        public static event Action restoreSucceededEvent;
        public static event Action<string> restoreFailedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void PurchaseSucceeded(Purchase p) { purchaseSucceededEvent?.Invoke(p); }
        internal static void PurchaseFailed(int code, string error) { purchaseFailedEvent?.Invoke(code, error); }
        internal static void ConsumeSucceeded(Purchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
        internal static void InventoryReceived(Inventory inv) { queryInventorySucceededEvent?.Invoke(inv); }
    }

    public static class OpenIAB
    {
        internal static readonly HashSet<string> paid = new HashSet<string>();
        static readonly Dictionary<string, string> skus = new Dictionary<string, string>();

        /// <summary>For a test's own call only: the store will take payment for this product.</summary>
        public static void MarkPaid(string sku) { paid.Add(sku); }

        public static void mapSku(string sku, string storeName, string storeSku) { skus[sku] = storeSku; }
        public static void init(Options options) { OpenIABEventManager.BillingSupported(); }
        public static void queryInventory(string[] skus) { OpenIABEventManager.InventoryReceived(new Inventory()); }
        public static void purchaseProduct(string sku)
        {
            if (paid.Remove(sku)) OpenIABEventManager.PurchaseSucceeded(new Purchase { Sku = sku });
            else OpenIABEventManager.PurchaseFailed(1, "Payment not completed: " + sku);
        }
        public static void consumeProduct(Purchase purchase) { OpenIABEventManager.ConsumeSucceeded(purchase); }
    }
}
