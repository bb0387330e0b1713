// Stand-in for Unity's UnityWebRequest (plain stand-in: no request leaves the machine; a handler the host sets answers it).
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Host-facing: answers each sent request with the response body; null or an exception is a
        /// network error. With no handler every request gets a network error, as without a connection.
        /// Cleared on Engine.OnReset.
        /// </summary>
        public static Func<UnityWebRequest, string> Handler;

        static UnityWebRequest()
        {
            Engine.OnReset += () => Handler = null;
        }

        private UnityWebRequest(string url, string method, Dictionary<string, string> form)
        {
            this.url = url;
            this.method = method;
            Form = form;
        }

        public string url { get; private set; }

        public string method { get; private set; }

        /// <summary>Host-facing: the form fields posted (a copy of what the caller passed).</summary>
        public Dictionary<string, string> Form { get; private set; }

        public DownloadHandler downloadHandler { get; private set; }

        public bool isDone { get; private set; }

        public bool isNetworkError { get; private set; }

        public string error { get; private set; }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            return new UnityWebRequest(uri, "POST", new Dictionary<string, string>(formFields));
        }

        /// <summary>The handler answers at the start of the next frame; the operation is done then.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Engine.Post(Complete);
            return new UnityWebRequestAsyncOperation(this);
        }

        private void Complete()
        {
            string body = null;
            try
            {
                body = Handler == null ? null : Handler(this);
            }
            catch (Exception e)
            {
                Debug.LogWarning("UnityWebRequest handler failed: " + e.Message);
            }
            if (body == null)
            {
                isNetworkError = true;
                error = "Cannot connect to destination host";
            }
            else
            {
                downloadHandler = new DownloadHandler(body);
            }
            isDone = true;
        }

        /// <summary>Nothing native to release here.</summary>
        public void Dispose()
        {
        }
    }
}
