/*
 * Passes bool, int, float and string preferences, plus key checks, straight through to
 * Xamarin.Essentials Preferences behind IPreferences, so code can depend on the interface instead
 * of the static API.
 */
using Express.Interfaces;
using Xamarin.Essentials;

namespace Express.Wrappers
{
    public class PreferencesWrapper : IPreferences
    {
        /// <summary>
        /// The default is returned when the key is missing. Overloads are picked by the type of the
        /// default value.
        /// </summary>
        public bool Get(string key, bool defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        public void Set(string key, bool value)
        {
            Preferences.Set(key, value);
        }

        public int Get(string key, int defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        public void Set(string key, int value)
        {
            Preferences.Set(key, value);
        }

        public float Get(string key, float defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        public void Set(string key, float value)
        {
            Preferences.Set(key, value);
        }

        public string Get(string key, string defaultValue)
        {
            return Preferences.Get(key, defaultValue);
        }

        public void Set(string key, string value)
        {
            Preferences.Set(key, value);
        }

        /// <summary>
        /// Reports only whether the key exists, whatever type of value is stored under it.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return Preferences.ContainsKey(key);
        }
    }
}
