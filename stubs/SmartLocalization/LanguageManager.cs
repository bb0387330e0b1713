// Stand-in for SmartLocalization's LanguageManager: texts read from one key/value file per language.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization
{
    /// <summary>
    /// Reads &lt;Engine.ResourcesFolder&gt;/Languages/&lt;code&gt;.txt (UTF-8, one Key=Value a line, split at
    /// the first '='; "\n" in a value is a newline; blank lines and lines starting with '#' are skipped).
    /// Starts on "en"; Engine.OnReset drops the instance, so the next use starts on "en" again.
    /// </summary>
    public class LanguageManager
    {
        private static LanguageManager instance;

        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        static LanguageManager()
        {
            Engine.OnReset += () => instance = null;
        }

        private LanguageManager()
        {
            ChangeLanguage("en");
        }

        /// <summary>The one manager, created on first use.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                }
                return instance;
            }
        }

        /// <summary>The text for key in the current language, or the key itself when the language has none.</summary>
        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : key;
        }

        /// <summary>Loads the language's file; an unknown language logs an error and keeps the current texts.</summary>
        public void ChangeLanguage(string languageCode)
        {
            string path = Path.Combine(Engine.ResourcesFolder, "Languages", languageCode + ".txt");
            if (!File.Exists(path))
            {
                Debug.LogError("LanguageManager: no language file " + path);
                return;
            }
            texts.Clear();
            foreach (string line in File.ReadAllLines(path, System.Text.Encoding.UTF8))
            {
                int separator = line.IndexOf('=');
                if (line.Trim().Length == 0 || line.StartsWith("#") || separator < 0)
                {
                    continue;
                }
                texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Replace("\\n", "\n");
            }
        }
    }
}
