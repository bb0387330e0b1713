// Stand-in for the Facebook SDK's AccessToken (Facebook.Unity): the logged-in user's token.
namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        /// <summary>The token of the logged-in user, null when nobody is logged in.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }
}
