// Stand-in for the Facebook SDK's ILoginResult (Facebook.Unity): the answer to a login.
namespace Facebook.Unity
{
    /// <summary>The new token itself is read from AccessToken.CurrentAccessToken.</summary>
    public interface ILoginResult : IResult
    {
    }
}
