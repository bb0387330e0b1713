// Stand-in for GameSparks' RegistrationResponse (answer to creating a player account).
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class RegistrationResponse : GSTypedResponse
    {
        public RegistrationResponse(GSData response) : base(response)
        {
        }
    }
}
