// Stand-in for GameSparks' LeaderboardsEntriesResponse (answer with the player's entries, one list per leaderboard short code, in JSONData).
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LeaderboardsEntriesResponse : GSTypedResponse
    {
        public LeaderboardsEntriesResponse(GSData response) : base(response)
        {
        }
    }
}
