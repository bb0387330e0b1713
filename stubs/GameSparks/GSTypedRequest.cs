// Stand-in for GameSparks' GSTypedRequest (base of the request classes): holds the fields a request sends and sends them through GS.
using System;

namespace GameSparks.Core
{
    public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse>
    {
        /// <summary>The request's fields as sent to the server.</summary>
        protected readonly GSRequestData Data = new GSRequestData();

        private readonly Func<GSData, TResponse> createResponse;

        protected GSTypedRequest(Func<GSData, TResponse> createResponse)
        {
            this.createResponse = createResponse;
        }

        /// <summary>The callback runs on a later frame with the server's answer (never, if the server does not answer).</summary>
        public void Send(Action<TResponse> callback)
        {
            GS.Send(GetType().Name, Data, (answer) =>
            {
                if (callback != null)
                    callback(createResponse(answer));
            });
        }
    }
}
