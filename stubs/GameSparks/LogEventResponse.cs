// Stand-in for GameSparks' LogEventResponse (answer to a script event; its results are in ScriptData).
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData response) : base(response)
        {
        }
    }
}
