// Stand-in helper for the GameSparks stand-in: one request that reached GS.Send, as the host reads it from GS.SentRequests.
namespace GameSparks.Core
{
    public class GSSentRequest
    {
        /// <summary>The request class name, e.g. "LogEventRequest".</summary>
        public readonly string Kind;

        /// <summary>The request's fields, e.g. "eventKey" and the event attributes.</summary>
        public readonly GSData Data;

        public GSSentRequest(string kind, GSData data)
        {
            Kind = kind;
            Data = data;
        }
    }
}
