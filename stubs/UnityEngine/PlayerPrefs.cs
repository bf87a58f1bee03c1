// Stand-in for Unity's UnityEngine.PlayerPrefs (engine not available here): kept in memory and in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Save writes the whole dictionary as one JSON object, and Load clears it and reads that
    /// object back: JSON numbers return as ints and other values as strings, so each value keeps
    /// its type across a save and load.
    /// </summary>
    public static class PlayerPrefs
    {
        // int or string values
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void Save()
        {
            file = file ?? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        // At Engine.Reset: the file where persistentDataPath says now.
        internal static void Load()
        {
            file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            values.Clear();
            if (!File.Exists(file)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                }
            }
        }
    }
}
