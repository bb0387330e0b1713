// Stand-in for the Facebook SDK's LoginResult (Facebook.Unity, internal): a login's answer.
namespace Facebook.Unity
{
    internal class LoginResult : ILoginResult
    {
        public LoginResult(string error, bool cancelled)
        {
            Error = error;
            Cancelled = cancelled;
        }

        public string Error { get; private set; }

        public bool Cancelled { get; private set; }
    }
}
