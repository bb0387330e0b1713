// Stand-in for the Facebook SDK's GraphResult (Facebook.Unity, internal): a Graph API call's answer.
using UnityEngine;

namespace Facebook.Unity
{
    internal class GraphResult : IGraphResult
    {
        public GraphResult(string error, Texture2D texture)
        {
            Error = error;
            Texture = texture;
        }

        public string Error { get; private set; }

        public bool Cancelled
        {
            get { return false; }
        }

        public Texture2D Texture { get; private set; }
    }
}
