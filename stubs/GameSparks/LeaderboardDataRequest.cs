// Stand-in for GameSparks' LeaderboardDataRequest (rows of one leaderboard, optionally among given friends).
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest() : base((answer) => new LeaderboardDataResponse(answer))
        {
        }

        public LeaderboardDataRequest SetLeaderboardShortCode(string shortCode)
        {
            Data.Add("leaderboardShortCode", shortCode);
            return this;
        }

        public LeaderboardDataRequest SetEntryCount(long entryCount)
        {
            Data.Add("entryCount", entryCount);
            return this;
        }

        public LeaderboardDataRequest SetDontErrorOnNotSocial(bool dontErrorOnNotSocial)
        {
            Data.Add("dontErrorOnNotSocial", dontErrorOnNotSocial);
            return this;
        }

        public LeaderboardDataRequest SetSocial(bool social)
        {
            Data.Add("social", social);
            return this;
        }

        public LeaderboardDataRequest SetFriendIds(List<string> friendIds)
        {
            Data.Add("friendIds", new List<string>(friendIds));
            return this;
        }
    }
}
