// Stand-in for Unity's RemoteSettings (remote config service; plain stand-in: values held in memory that a host or test sets).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Values and Updated subscribers are cleared on Engine.OnReset.</summary>
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        static RemoteSettings()
        {
            Engine.OnReset += () =>
            {
                values.Clear();
                Updated = null;
            };
        }

        /// <summary>Raised by CallOnUpdate, as after a fetch from the service.</summary>
        public static event UpdatedEventHandler Updated;

        /// <summary>Host-facing: sets a value as if the service had sent it; CallOnUpdate then tells the game.</summary>
        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>The value, or "" for a missing key (as in Unity).</summary>
        public static string GetString(string key)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : "";
        }

        /// <summary>Raises Updated at once (the values are already in memory).</summary>
        public static void CallOnUpdate()
        {
            if (Updated != null)
            {
                Updated();
            }
        }
    }
}
