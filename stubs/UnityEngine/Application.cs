// Stand-in for Unity's Application (plain engine stand-in: renders nothing).
using System;

namespace UnityEngine
{
    /// <summary>Facts about the app: it runs as the Android player, never the editor.</summary>
    public static class Application
    {
        private static int frameRate = -1;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>The APP_VERSION environment variable, or "1.0.0".</summary>
        public static string version
        {
            get { return Environment.GetEnvironmentVariable("APP_VERSION") ?? "1.0.0"; }
        }

        public static int targetFrameRate
        {
            get { return frameRate; }
            set { frameRate = value; }
        }

        /// <summary>Logs the URL and records it in Engine.OpenedUrls; nothing is opened.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application.OpenURL] " + url);
            lock (Engine.OpenedUrls)
            {
                Engine.OpenedUrls.Add(url);
            }
        }

        /// <summary>Sends OnApplicationQuit, saves PlayerPrefs and sets Engine.QuitRequested (the host's loop ends).</summary>
        public static void Quit()
        {
            if (Engine.QuitRequested)
            {
                return;
            }
            Engine.SendApplicationQuit();
            Engine.QuitRequested = true;
        }

        internal static void ResetState()
        {
            frameRate = -1;
        }
    }
}
