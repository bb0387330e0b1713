// Stand-in for Unity IAP's Product (UnityEngine.Purchasing): a product of the store.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        /// <summary>The receipt of the last paid purchase, null before one.</summary>
        public string receipt { get; internal set; }
    }
}
