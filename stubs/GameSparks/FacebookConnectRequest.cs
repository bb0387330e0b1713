// Stand-in for GameSparks' FacebookConnectRequest (log in with a Facebook access token).
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        public FacebookConnectRequest() : base((answer) => new AuthenticationResponse(answer))
        {
        }

        public FacebookConnectRequest SetAccessToken(string accessToken)
        {
            Data.Add("accessToken", accessToken);
            return this;
        }

        public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible)
        {
            Data.Add("switchIfPossible", switchIfPossible);
            return this;
        }
    }
}
