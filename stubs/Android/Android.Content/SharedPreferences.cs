// Stand-in machinery for android's SharedPreferences: values kept per file name, saved as JSON under the storage root.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Android.Content
{
    /// <summary>
    /// Apply writes the file at once through Commit, whereas Android writes in the background. A
    /// stored value of another type yields the default, whereas Android throws ClassCastException.
    /// Listeners are held strongly here, not weakly as in Android. They are also told of every put
    /// or removed key even when the value is unchanged, while Android reports only keys whose value
    /// actually changed.
    /// </summary>
    public sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> files = new Dictionary<string, SharedPreferences>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();
        readonly string name;

        SharedPreferences(string name) { this.name = name; Load(); }

        public static SharedPreferences Get(string name)
        {
            lock (files)
            {
                var key = Android.OS.Environment.StorageRoot + "|" + name;
                if (!files.TryGetValue(key, out var p)) files[key] = p = new SharedPreferences(name);
                return p;
            }
        }

        string FilePath => Path.Combine(Android.OS.Environment.StorageRoot, "shared_prefs", name + ".json");

        void Load()
        {
            if (!File.Exists(FilePath)) return;
            var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
            foreach (var p in doc.RootElement.EnumerateObject())
            {
                var kind = p.Value.GetProperty("t").GetString();
                var v = p.Value.GetProperty("v");
                values[p.Name] = kind switch
                {
                    "b" => v.GetBoolean(),
                    "i" => v.GetInt32(),
                    "l" => v.GetInt64(),
                    "f" => v.GetSingle(),
                    "set" => (object)v.EnumerateArray().Select(x => x.GetString()).ToList(),
                    _ => v.GetString()
                };
            }
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var d = values.ToDictionary(kv => kv.Key, kv => new
            {
                t = kv.Value switch { bool _ => "b", int _ => "i", long _ => "l", float _ => "f", ICollection<string> _ => "set", _ => "s" },
                v = kv.Value
            });
            File.WriteAllText(FilePath, JsonSerializer.Serialize(d));
        }

        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public ISharedPreferencesEditor Edit() => new Editor(this);
        T Get<T>(string key, T def) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : def; }
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public string GetString(string key, string defValue) => Get(key, defValue);
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Get(key, defValues);
        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => listeners.Add(listener);
        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener) => listeners.Remove(listener);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            readonly List<string> removes = new List<string>();
            bool clear;
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (prefs.values)
                {
                    if (clear) prefs.values.Clear();
                    foreach (var r in removes) prefs.values.Remove(r);
                    foreach (var kv in changes) prefs.values[kv.Key] = kv.Value;
                    prefs.Save();
                }
                foreach (var key in changes.Keys.Concat(removes))
                    foreach (var l in prefs.listeners.ToList()) l.OnSharedPreferenceChanged(prefs, key);
                return true;
            }
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            ISharedPreferencesEditor Put(string key, object value) { if (value == null) removes.Add(key); else changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => Put(key, values?.ToList());
            public ISharedPreferencesEditor Remove(string key) { removes.Add(key); changes.Remove(key); return this; }
        }
    }
}
