// Stand-in for GameSparks' ChangeUserDetailsRequest (change the player's display name).
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
    {
        public ChangeUserDetailsRequest() : base((answer) => new ChangeUserDetailsResponse(answer))
        {
        }

        public ChangeUserDetailsRequest SetDisplayName(string displayName)
        {
            Data.Add("displayName", displayName);
            return this;
        }

        public ChangeUserDetailsRequest SetDurable(bool durable)
        {
            // Ignores durable, unlike the SDK, which queues durable requests for resending.
            return this;
        }
    }
}
