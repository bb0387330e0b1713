// Stand-in for GameSparks' GS class (the connection to the game's server). Plain stand-in: the server is one handler the host sets; nothing leaves the machine.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameSparks.Core
{
    public static class GS
    {
        /// <summary>
        /// The server. Gets each request's kind (class name) and fields, and answers the fields the
        /// typed response is built from; an answer holding "error" is an error reply; null leaves
        /// the request unanswered. With no handler every request gets {"error":{"error":"timeout"}}
        /// and the server counts as unreachable.
        /// </summary>
        public static Func<string, GSData, GSData> ServerHandler;

        /// <summary>Every request sent since the last Engine.Reset, oldest first.</summary>
        public static readonly List<GSSentRequest> SentRequests = new List<GSSentRequest>();

        /// <summary>False after a request found no server; true again once a request is answered or Reconnect finds the server.</summary>
        private static bool available = true;

        /// <summary>Raised on the next frame when the server becomes unreachable (false) and after Reconnect (whether the server can be reached).</summary>
        public static event Action<bool> GameSparksAvailable;

        static GS()
        {
            Engine.OnReset += reset;
        }

        /// <summary>Drops the connection and connects again; GameSparksAvailable tells the result on the next frame.</summary>
        public static void Reconnect()
        {
            available = ServerHandler != null;
            bool found = available;
            Engine.Post(() =>
            {
                if (GameSparksAvailable != null)
                    GameSparksAvailable(found);
            });
        }

        /// <summary>Hands the request to the server and delivers its answer on the next frame.</summary>
        internal static void Send(string kind, GSData data, Action<GSData> onAnswer)
        {
            SentRequests.Add(new GSSentRequest(kind, data));

            GSData answer;
            bool connectionLost = false;
            if (ServerHandler == null)
            {
                Dictionary<string, object> timeout = new Dictionary<string, object>();
                timeout.Add("error", "timeout");
                Dictionary<string, object> reply = new Dictionary<string, object>();
                reply.Add("error", timeout);
                answer = new GSData(reply);
                connectionLost = available;
                available = false;
            }
            else
            {
                answer = ServerHandler(kind, data);
                if (answer == null)
                    return;
                available = true;
            }

            Engine.Post(() =>
            {
                if (connectionLost && GameSparksAvailable != null)
                    GameSparksAvailable(false);
                onAnswer(answer);
            });
        }

        private static void reset()
        {
            ServerHandler = null;
            SentRequests.Clear();
            available = true;
            GameSparksAvailable = null;
        }
    }
}
