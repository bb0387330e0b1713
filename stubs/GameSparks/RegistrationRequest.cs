// Stand-in for GameSparks' RegistrationRequest (create a player account).
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest() : base((answer) => new RegistrationResponse(answer))
        {
        }

        public RegistrationRequest SetUserName(string userName)
        {
            Data.Add("userName", userName);
            return this;
        }

        public RegistrationRequest SetPassword(string password)
        {
            Data.Add("password", password);
            return this;
        }

        public RegistrationRequest SetDisplayName(string displayName)
        {
            Data.Add("displayName", displayName);
            return this;
        }
    }
}
