// Stand-in for GameSparks' LogEventRequest (runs a server script event with attributes).
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base((answer) => new LogEventResponse(answer))
        {
        }

        public LogEventRequest SetEventKey(string eventKey)
        {
            Data.Add("eventKey", eventKey);
            return this;
        }

        /// <summary>Attributes travel as top-level fields of the request, as in the SDK.</summary>
        public LogEventRequest SetEventAttribute(string key, string value)
        {
            Data.Add(key, value);
            return this;
        }

        public LogEventRequest SetEventAttribute(string key, long value)
        {
            Data.Add(key, value);
            return this;
        }

        public LogEventRequest SetDurable(bool durable)
        {
            return this;
        }
    }
}
