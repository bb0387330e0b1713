// Stand-in for the Facebook SDK's HttpMethod (Facebook.Unity): the Graph API request method.
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET
    }
}
