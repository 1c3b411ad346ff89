// Stand-in for PreviewLabs.PlayerPrefs: a small key-value store in one file under
// Application.persistentDataPath. Every change is written at once, so values survive a restart.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PreviewLabs
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string StoreFile => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // Values are kept as "i:", "f:" or "s:" and the text, read again when the data path changes.
        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != StoreFile)
                {
                    loadedFrom = StoreFile;
                    values = File.Exists(StoreFile)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(StoreFile))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        static string Get(string key, char type) => Values.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;

        static void Set(string key, char type, string value)
        {
            Values[key] = type + ":" + value;
            Flush();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0)
        {
            var v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            var v = Get(key, 'f');
            return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value) => Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));

        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

        public static void SetString(string key, string value) => Set(key, 's', value);

        public static void Flush()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(StoreFile, JsonSerializer.Serialize(Values));
        }
    }
}
