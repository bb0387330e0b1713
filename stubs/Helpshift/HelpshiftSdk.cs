// Stand-in for the Helpshift SDK's HelpshiftSdk (support chat and FAQs): records what the game asked for.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Helpshift
{
    /// <summary>
    /// Shows nothing; each call is added to Calls, e.g. "install()", "registerForPush(id)",
    /// "showConversationWithMeta(AccountID=...)", "showFAQs()". Engine.OnReset clears the list.
    /// </summary>
    public class HelpshiftSdk
    {
        /// <summary>The calls made so far, oldest first (host-facing).</summary>
        public static readonly List<string> Calls = new List<string>();

        private static HelpshiftSdk instance;

        static HelpshiftSdk()
        {
            Engine.OnReset += () =>
            {
                Calls.Clear();
                instance = null;
            };
        }

        private HelpshiftSdk()
        {
        }

        public static HelpshiftSdk getInstance()
        {
            if (instance == null)
            {
                instance = new HelpshiftSdk();
            }
            return instance;
        }

        public void install()
        {
            Calls.Add("install()");
        }

        public void registerForPush(string deviceToken)
        {
            Calls.Add("registerForPush(" + deviceToken + ")");
        }

        public void showConversationWithMeta(Dictionary<string, object> configMap)
        {
            Calls.Add("showConversationWithMeta(" + string.Join(", ", configMap.Select(entry => entry.Key + "=" + entry.Value)) + ")");
        }

        public void showFAQs()
        {
            Calls.Add("showFAQs()");
        }
    }
}
