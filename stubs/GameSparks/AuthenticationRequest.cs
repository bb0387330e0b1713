// Stand-in for GameSparks' AuthenticationRequest (log in with user name and password).
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base((answer) => new AuthenticationResponse(answer))
        {
        }

        public AuthenticationRequest SetUserName(string userName)
        {
            Data.Add("userName", userName);
            return this;
        }

        public AuthenticationRequest SetPassword(string password)
        {
            Data.Add("password", password);
            return this;
        }

        public AuthenticationRequest SetScriptData(GSRequestData scriptData)
        {
            Data.Add("scriptData", scriptData);
            return this;
        }
    }
}
