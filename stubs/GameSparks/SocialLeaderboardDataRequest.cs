// Stand-in for GameSparks' SocialLeaderboardDataRequest (rows of one leaderboard among the player's social friends).
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class SocialLeaderboardDataRequest : GSTypedRequest<SocialLeaderboardDataRequest, LeaderboardDataResponse>
    {
        public SocialLeaderboardDataRequest() : base((answer) => new LeaderboardDataResponse(answer))
        {
        }

        public SocialLeaderboardDataRequest SetLeaderboardShortCode(string shortCode)
        {
            Data.Add("leaderboardShortCode", shortCode);
            return this;
        }

        public SocialLeaderboardDataRequest SetEntryCount(long entryCount)
        {
            Data.Add("entryCount", entryCount);
            return this;
        }

        public SocialLeaderboardDataRequest SetDontErrorOnNotSocial(bool dontErrorOnNotSocial)
        {
            Data.Add("dontErrorOnNotSocial", dontErrorOnNotSocial);
            return this;
        }
    }
}
