// Stand-in for the Facebook SDK's IResult (Facebook.Unity): what every request's answer has.
namespace Facebook.Unity
{
    public interface IResult
    {
        /// <summary>The error text, null when the request succeeded.</summary>
        string Error { get; }

        /// <summary>True when the user cancelled the dialog.</summary>
        bool Cancelled { get; }
    }
}
