// Stand-in for UnityEngine's data access: PlayerPrefs (a JSON file), JsonUtility (System.Text.Json on public
// fields), Resources.Load of TextAssets (files under "Resources" next to the program) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    // Kept in Folder/prefs.json, written on every change.
    public static class PlayerPrefs
    {
        private class Data
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static string folder;
        private static Data data;

        // Default: $GOLF_DATA_DIR, else "gamedata" under the current directory. Setting it reloads.
        public static string Folder
        {
            get => folder ??= Environment.GetEnvironmentVariable("GOLF_DATA_DIR") is { Length: > 0 } env
                ? env : Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
            set
            {
                folder = value;
                data = null;
            }
        }

        private static string FilePath => Path.Combine(Folder, "prefs.json");

        private static Data D => data ??= File.Exists(FilePath) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath)) : new Data();

        public static IEnumerable<KeyValuePair<string, object>> All =>
            D.ints.Select(p => new KeyValuePair<string, object>(p.Key, p.Value))
                .Concat(D.floats.Select(p => new KeyValuePair<string, object>(p.Key, p.Value)))
                .Concat(D.strings.Select(p => new KeyValuePair<string, object>(p.Key, p.Value)))
                .OrderBy(p => p.Key, StringComparer.Ordinal);

        public static int GetInt(string key, int defaultValue = 0) => D.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => D.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => D.ints.ContainsKey(key) || D.floats.ContainsKey(key) || D.strings.ContainsKey(key);

        public static void SetInt(string key, int value)
        {
            DeleteKey(key);
            D.ints[key] = value;
            // Every Set writes prefs.json at once; Unity's PlayerPrefs keeps changes in memory and
            // writes them only on Save or when the application quits.
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            DeleteKey(key);
            D.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            DeleteKey(key);
            D.strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (D.ints.Remove(key) | D.floats.Remove(key) | D.strings.Remove(key))
                Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(D, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    // Unity's rules: public fields only (no properties); keys missing from the JSON keep the defaults.
    public static class JsonUtility
    {
        /// <summary>
        /// IncludeFields takes only public fields, so a private [SerializeField] field is neither
        /// written nor read here, unlike Unity's JsonUtility, which serializes it.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                            if (info.Properties[i].AttributeProvider is PropertyInfo)
                                info.Properties.RemoveAt(i);
                    }
                }
            }
        };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public static class Resources
    {
        // path without extension, relative to the folder "Resources" next to the program; only TextAssets.
        public static T Load<T>(string path) where T : Object
        {
            // A type that a TextAsset cannot be cast to gives null here, unlike Unity, which loads
            // every kind of asset kept under Resources.
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
                return null;
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path), dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
            if (!Directory.Exists(dir))
                return null;
            foreach (string f in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                if (Path.GetFileNameWithoutExtension(f) == name)
                    return new TextAsset(File.ReadAllText(f)) { name = name } as T;
            return null;
        }
    }
}
