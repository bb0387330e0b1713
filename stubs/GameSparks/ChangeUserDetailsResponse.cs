// Stand-in for GameSparks' ChangeUserDetailsResponse (answer to changing the player's details).
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class ChangeUserDetailsResponse : GSTypedResponse
    {
        public ChangeUserDetailsResponse(GSData response) : base(response)
        {
        }
    }
}
