// Stand-in for Unity's DownloadHandler (plain stand-in: holds the body the host's handler answered).
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal DownloadHandler(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }
}
