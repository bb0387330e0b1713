// Stand-in for GameSparks' AuthenticationResponse (answer to a login: the player's id and display name).
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class AuthenticationResponse : GSTypedResponse
    {
        public AuthenticationResponse(GSData response) : base(response)
        {
        }

        public string UserId
        {
            get { return response.GetString("userId"); }
        }

        public string DisplayName
        {
            get { return response.GetString("displayName"); }
        }
    }
}
