// Stand-in for Unity IAP's ConfigurationBuilder (UnityEngine.Purchasing): the products to set up.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        private readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>Adds a product whose store-specific id is its id.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, id));
            return this;
        }

        internal List<ProductDefinition> Products
        {
            get { return products; }
        }
    }
}
