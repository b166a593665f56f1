// Stand-in for Xamarin.Essentials.Preferences: values kept in a JSON file under FileSystem.AppDataDirectory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object Locker = new object();

        /// <summary>
        /// Every Get, Set, ContainsKey and Clear reads or rewrites this whole file under Locker,
        /// unlike Android's SharedPreferences, which keeps the values in memory between calls.
        /// </summary>
        private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

        public static bool ContainsKey(string key)
        {
            lock (Locker)
            {
                return Load().ContainsKey(key);
            }
        }

        public static void Clear()
        {
            lock (Locker)
            {
                Save(new Dictionary<string, string>());
            }
        }

        public static string Get(string key, string defaultValue) => GetValue(key, defaultValue, s => s);

        public static bool Get(string key, bool defaultValue) => GetValue(key, defaultValue, bool.Parse);

        public static int Get(string key, int defaultValue) => GetValue(key, defaultValue, s => int.Parse(s, CultureInfo.InvariantCulture));

        public static float Get(string key, float defaultValue) => GetValue(key, defaultValue, s => float.Parse(s, CultureInfo.InvariantCulture));

        public static void Set(string key, string value) => SetValue(key, value);

        public static void Set(string key, bool value) => SetValue(key, value.ToString());

        public static void Set(string key, int value) => SetValue(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, float value) => SetValue(key, value.ToString("R", CultureInfo.InvariantCulture));

        private static T GetValue<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (Locker)
            {
                return Load().TryGetValue(key, out var text) && text != null ? parse(text) : defaultValue;
            }
        }

        private static void SetValue(string key, string value)
        {
            lock (Locker)
            {
                var values = Load();
                // As on the device, setting null removes the key.
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;

                Save(values);
            }
        }

        private static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        private static void Save(Dictionary<string, string> values)
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }
    }
}
