// Stand-in for Unity's PlayerPrefs (plain engine stand-in: renders nothing; kept in a JSON file).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Saved key/value settings, held in memory and written to &lt;data folder&gt;/PlayerPrefs.json on Save
    /// (and when the app quits). Engine.Reset names the data folder and loads the file.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Holds only ints and strings. Unity's PlayerPrefs also stores floats and has DeleteKey
        /// and DeleteAll, none of which this stub offers.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath;

        public static bool HasKey(string key)
        {
            EnsureLoaded();
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            EnsureLoaded();
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            EnsureLoaded();
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            EnsureLoaded();
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            EnsureLoaded();
            values[key] = value ?? "";
        }

        /// <summary>Writes every key to the file.</summary>
        public static void Save()
        {
            EnsureLoaded();
            Dictionary<string, int> ints = new Dictionary<string, int>();
            Dictionary<string, string> strings = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (pair.Value is int)
                {
                    ints[pair.Key] = (int)pair.Value;
                }
                else
                {
                    strings[pair.Key] = (string)pair.Value;
                }
            }
            Dictionary<string, object> file = new Dictionary<string, object>();
            file["ints"] = ints;
            file["strings"] = strings;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllText(filePath, JsonSerializer.Serialize(file, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>Points the settings at a file and loads it (empty when it does not exist).</summary>
        internal static void Load(string path)
        {
            filePath = path;
            values.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                JsonElement section;
                if (doc.RootElement.TryGetProperty("ints", out section))
                {
                    foreach (JsonProperty p in section.EnumerateObject())
                    {
                        values[p.Name] = p.Value.GetInt32();
                    }
                }
                if (doc.RootElement.TryGetProperty("strings", out section))
                {
                    foreach (JsonProperty p in section.EnumerateObject())
                    {
                        values[p.Name] = p.Value.GetString();
                    }
                }
            }
        }

        private static void EnsureLoaded()
        {
            if (filePath == null)
            {
                Load(Path.Combine(Engine.DataFolder, "PlayerPrefs.json"));
            }
        }
    }
}
