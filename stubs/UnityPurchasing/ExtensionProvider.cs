// Stand-in for Unity IAP's extension provider (UnityEngine.Purchasing, internal): no store extensions here.
namespace UnityEngine.Purchasing
{
    internal class ExtensionProvider : IExtensionProvider
    {
    }
}
