// Stand-in for the Facebook SDK's IGraphResult (Facebook.Unity): the answer to a Graph API call.
using UnityEngine;

namespace Facebook.Unity
{
    public interface IGraphResult : IResult
    {
        /// <summary>The image, when the query asked for a picture.</summary>
        Texture2D Texture { get; }
    }
}
