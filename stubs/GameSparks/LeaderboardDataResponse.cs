// Stand-in for GameSparks' LeaderboardDataResponse (rows of a leaderboard, from the answer's "data" list).
using System.Collections.Generic;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LeaderboardDataResponse : GSTypedResponse
    {
        public LeaderboardDataResponse(GSData response) : base(response)
        {
        }

        public IEnumerable<_LeaderboardData> Data
        {
            get
            {
                List<_LeaderboardData> rows = new List<_LeaderboardData>();
                List<GSData> data = response.GetGSDataList("data");
                if (data != null)
                {
                    foreach (GSData row in data)
                    {
                        rows.Add(new _LeaderboardData(row.BaseData));
                    }
                }
                return rows;
            }
        }

        /// <summary>One leaderboard row: "userId", "userName", "rank", "externalIds" and the board's own fields (e.g. "Score").</summary>
        public class _LeaderboardData : GSData
        {
            public _LeaderboardData(IDictionary<string, object> data) : base(data)
            {
            }

            /// <summary>
            /// Only UserId, UserName, Rank and ExternalIds are given here; the SDK's row also has
            /// City, Country and When.
            /// </summary>
            public string UserId
            {
                get { return GetString("userId"); }
            }

            public string UserName
            {
                get { return GetString("userName"); }
            }

            public long? Rank
            {
                get { return GetLong("rank"); }
            }

            public GSData ExternalIds
            {
                get { return GetGSData("externalIds"); }
            }

            public IDictionary<string, object> JSONData
            {
                get { return (IDictionary<string, object>)ToPlain(this); }
            }
        }
    }
}
