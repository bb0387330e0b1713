// Stand-in for Unity's Resources (plain engine stand-in: renders nothing).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads by path: text assets from files in Engine.ResourcesFolder, prefabs the host registered,
    /// sprites, textures and sounds as blank placeholders. Null when nothing is there.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Unity also reads some other extensions, such as .html, as text assets; in this stub
        /// those files give null.
        /// </summary>
        private static readonly string[] textExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv" };
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>A registered prefab, else a text asset, else null.</summary>
        public static Object Load(string path)
        {
            GameObject prefab = Engine.GetPrefab(path);
            if (prefab != null)
            {
                return prefab;
            }
            return LoadText(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (type == typeof(GameObject))
            {
                return Engine.GetPrefab(path) as T;
            }
            if (type == typeof(TextAsset))
            {
                return LoadText(path) as T;
            }
            // These types always get a blank placeholder, even for a path with no asset behind it,
            // unlike Unity, which returns null when nothing is found.
            if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(AudioClip))
            {
                return Placeholder(type, path) as T;
            }
            return Load(path) as T;
        }

        private static TextAsset LoadText(string path)
        {
            string key = "TextAsset:" + path;
            Object cached;
            if (loaded.TryGetValue(key, out cached))
            {
                return (TextAsset)cached;
            }
            foreach (string extension in textExtensions)
            {
                string file = Path.Combine(Engine.ResourcesFolder, path + extension);
                if (File.Exists(file))
                {
                    TextAsset asset = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
                    loaded[key] = asset;
                    return asset;
                }
            }
            return null;
        }

        private static Object Placeholder(Type type, string path)
        {
            string key = type.Name + ":" + path;
            Object cached;
            if (loaded.TryGetValue(key, out cached))
            {
                return cached;
            }
            string name = Path.GetFileName(path);
            Object asset;
            if (type == typeof(Sprite))
            {
                asset = new Sprite(name, new Texture2D(name));
            }
            else if (type == typeof(Texture2D))
            {
                asset = new Texture2D(name);
            }
            else
            {
                asset = new AudioClip(name);
            }
            loaded[key] = asset;
            return asset;
        }

        internal static void ClearCache()
        {
            loaded.Clear();
        }
    }
}
