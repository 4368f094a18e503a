// Stand-in for the Unity engine's PlayerPrefs (kept in one JSON file in the folder $GAME_DATA_DIR,
// default ~/.game-data) and JsonUtility (System.Text.Json over public fields, enums as numbers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> data;
        static string loadedFrom;

        internal static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
                return Path.Combine(dir, "playerprefs.json");
            }
        }

        // Read again whenever the folder changes (tests point GAME_DATA_DIR at their own folders).
        static Dictionary<string, JsonElement> Data
        {
            get
            {
                string path = FilePath;
                if (data == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
                }
                return data;
            }
        }

        /// <summary>
        /// Each set writes the whole file at once, whereas Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Put(string key, object value) { Data[key] = JsonSerializer.SerializeToElement(value); Save(); }

        public static void SetInt(string key, int value) { Put(key, value); }
        public static void SetString(string key, string value) { Put(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        internal static void DeleteAll() { Data.Clear(); Save(); }

        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(Data));
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are serialized too, unlike Unity's JsonUtility, which takes only
        /// serializable fields.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, options); }
    }
}
