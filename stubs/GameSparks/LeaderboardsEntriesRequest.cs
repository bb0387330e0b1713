// Stand-in for GameSparks' LeaderboardsEntriesRequest (the player's own entries on several leaderboards).
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LeaderboardsEntriesRequest : GSTypedRequest<LeaderboardsEntriesRequest, LeaderboardsEntriesResponse>
    {
        public LeaderboardsEntriesRequest() : base((answer) => new LeaderboardsEntriesResponse(answer))
        {
        }

        public LeaderboardsEntriesRequest SetLeaderboards(List<string> leaderboards)
        {
            Data.Add("leaderboards", new List<string>(leaderboards));
            return this;
        }
    }
}
