// Stand-in for Unity IAP's UnityPurchasing (UnityEngine.Purchasing): starts the store; here a local billing stand-in.
using System;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Initialize sets up the builder's products (price strings "0,99 €", "1,99 €", ... by the order
    /// they were added) and reports to the listener on the engine's next frame. Every purchase then
    /// answers unpaid (OnPurchaseFailed, UserCancelled) unless the host called PayNextPurchase.
    /// Engine.Reset clears it all; callbacks posted before a reset are dropped.
    /// </summary>
    public abstract class UnityPurchasing
    {
        private static bool payNextPurchase;
        private static int transactionCount;

        static UnityPurchasing()
        {
            Engine.OnReset += reset;
        }

        /// <summary>Host-facing: the next purchase (only that one) is paid.</summary>
        public static void PayNextPurchase()
        {
            payNextPurchase = true;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Engine.Post(() =>
            {
                if (builder.Products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                listener.OnInitialized(new StoreController(listener, builder.Products), new ExtensionProvider());
            });
        }

        /// <summary>Settles a purchase the store controller was asked for: paid only when the host said so.</summary>
        internal static void Settle(IStoreListener listener, Product product)
        {
            bool paid = payNextPurchase;
            payNextPurchase = false;
            Engine.Post(() =>
            {
                if (paid)
                {
                    transactionCount++;
                    product.receipt = string.Format("{{\"Store\":\"StandIn\",\"TransactionID\":\"standin.{0}\",\"Payload\":\"\"}}", transactionCount);
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                }
            });
        }

        private static void reset()
        {
            payNextPurchase = false;
            transactionCount = 0;
        }
    }
}
