// Stand-in for Unity IAP's StandardPurchasingModule (UnityEngine.Purchasing): the platform's store.
namespace UnityEngine.Purchasing
{
    /// <summary>Stands for the device's store; here the local billing stand-in (see UnityPurchasing).</summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance;

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }
    }
}
