// Stand-in for Unity IAP's ProductCollection (UnityEngine.Purchasing): the store's products.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        /// <summary>The product with this id, null when there is none.</summary>
        public Product WithID(string id)
        {
            return products.Find(p => p.definition.id == id);
        }

        /// <summary>The product with this store-specific id, null when there is none.</summary>
        public Product WithStoreSpecificID(string id)
        {
            return products.Find(p => p.definition.storeSpecificId == id);
        }
    }
}
