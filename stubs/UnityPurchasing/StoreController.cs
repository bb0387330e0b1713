// Stand-in for Unity IAP's store controller (UnityEngine.Purchasing, internal): the initialised store.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    internal class StoreController : IStoreController
    {
        private readonly IStoreListener listener;
        private readonly ProductCollection collection;

        public StoreController(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            List<Product> list = new List<Product>();
            for (int i = 0; i < definitions.Count; i++)
            {
                // Prices are made up from each product's place in the list ("0,99 €", "1,99 €",
                // ...), unlike Unity IAP, whose prices come from the store.
                list.Add(new Product(definitions[i], new ProductMetadata(string.Format("{0},99 €", i))));
            }
            collection = new ProductCollection(list);
        }

        public ProductCollection products
        {
            get { return collection; }
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.LogWarning("Trying to purchase null Product");
                return;
            }
            UnityPurchasing.Settle(listener, product);
        }
    }
}
