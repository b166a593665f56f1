/*
 * Backs the shared key-value store with a private SharedPreferences file. Every access first
 * checks the migration flag. If the flag is not set, the app's default SharedPreferences are
 * copied into the file and the flag is written. Values are stored as strings, and a missing key
 * reads as an empty string.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Preferences;
using Express.Services;

namespace Express.Droid.Services.Support
{
    public class DroidKeyValueStoreService : KeyValueStoreService
    {
        private string IsMigratedKey => "IsMigrated";
        private string PreferencesName => "Preferences";

        private ISharedPreferences GetDefaultSharedPreferences()
        {
            var appSettings = Application.Context.GetSharedPreferences(PreferencesName, FileCreationMode.Private);
            
            if (!IsMigrated(appSettings))
            {
                MigrateDefaultPrefereces(appSettings);
            }

            return appSettings;
        }

        private bool IsMigrated(ISharedPreferences appSettings)
        {
            return appSettings.All.ContainsKey(IsMigratedKey) && appSettings.GetBoolean(IsMigratedKey, false);
        }

        private void MigrateDefaultPrefereces(ISharedPreferences appSettings)
        {
            var sharedPreferences = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
            var editor = appSettings.Edit();
            // Clear runs in the same edit, so the file ends up holding exactly the copied default
            // preferences plus the flag.
            editor.Clear();

            foreach (var allValue in sharedPreferences.All)
            {
                var key = allValue.Key;

                // Copies each value by its runtime type; a value that matches none of these cases
                // is not copied.
                switch (allValue.Value)
                {
                    case string value:
                        editor.PutString(key, value);
                        break;
                    case ICollection<string> collection:
                        editor.PutStringSet(key, collection);
                        break;
                    case int value:
                        editor.PutInt(key, value);
                        break;
                    case long value:
                        editor.PutLong(key, value);
                        break;
                    case float value:
                        editor.PutFloat(key, value);
                        break;
                    case bool value:
                        editor.PutBoolean(key, value);
                        break;
                }
            }

            editor.PutBoolean(IsMigratedKey, true);
            // Apply updates the in-memory preferences at once and writes to disk in the
            // background, so the next access already sees the flag and does not migrate again.
            editor.Apply();
        }

        public override string GetValueForKey(string key)
        {
            return GetDefaultSharedPreferences().GetString(key, string.Empty);
        }

        public override bool SetValueForKey(string key, string value)
        {
            var editor = GetDefaultSharedPreferences().Edit();
            editor.PutString(key, value);
            editor.Apply();
            // Reports true because Apply gives no result to check.
            return true;
        }

        public override bool ReplaceAllValuesWith(string prefix, string value)
        {
            var sharedPreferences = GetDefaultSharedPreferences();
            var editor = sharedPreferences.Edit();
            // The key query is lazy and reads the snapshot returned by All, while edits collect in
            // the editor until Apply.
            var sharedPreferenceKeys = sharedPreferences.All.Select(kvp => kvp.Key);
            // For example, prefix "tip_" matches "tip_a" and "tip_b"; both keep their keys and get
            // value as a string.
            var sharedPreferenceKeysWithPrefix = sharedPreferenceKeys.Where(k => k.StartsWith(prefix));

            foreach (var key in sharedPreferenceKeysWithPrefix)
            {
                editor.PutString(key, value);
            }

            editor.Apply();
            return true;
        }
    }
}
