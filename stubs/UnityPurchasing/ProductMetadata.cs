// Stand-in for Unity IAP's ProductMetadata (UnityEngine.Purchasing): what the store shows of a product.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        /// <summary>The price as the store shows it, e.g. "0,99 €".</summary>
        public string localizedPriceString { get; private set; }
    }
}
