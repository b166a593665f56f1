// Stand-in for android.os.Bundle (a key → value map).
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) PutAll(b); }

        public void Put(string key, object value) => map[key] = value;
        public T Get<T>(string key) => map.TryGetValue(key, out var v) && v is T t ? t : default;
        public Java.Lang.Object Get(string key) => map.TryGetValue(key, out var v) ? Java.Lang.Object.FromObject(v) : null;

        public void PutAll(Bundle b) { foreach (var kv in b.map) map[kv.Key] = kv.Value; }
        public bool ContainsKey(string key) => map.ContainsKey(key);
        public void Remove(string key) => map.Remove(key);
        public void Clear() => map.Clear();
        public bool IsEmpty => map.Count == 0;
        public int Size() => map.Count;
        /// <summary>
        /// This returns a copied list, whereas Android's keySet is a live view, so removals through
        /// it never reach this bundle.
        /// </summary>
        public ICollection<string> KeySet() => map.Keys.ToList();

        public void PutString(string key, string value) => map[key] = value;
        public string GetString(string key) => Get<string>(key);
        /// <summary>
        /// A key that is present but holds null or a non-string gives null here, whereas Android
        /// returns defaultValue in both cases.
        /// </summary>
        public string GetString(string key, string defaultValue) => map.ContainsKey(key) ? Get<string>(key) : defaultValue;
        public void PutInt(string key, int value) => map[key] = value;
        public int GetInt(string key) => GetInt(key, 0);
        public int GetInt(string key, int defaultValue) => map.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public void PutLong(string key, long value) => map[key] = value;
        public long GetLong(string key) => GetLong(key, 0);
        public long GetLong(string key, long defaultValue) => map.TryGetValue(key, out var v) && v is long l ? l : defaultValue;
        public void PutBoolean(string key, bool value) => map[key] = value;
        public bool GetBoolean(string key) => GetBoolean(key, false);
        public bool GetBoolean(string key, bool defaultValue) => map.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public void PutDouble(string key, double value) => map[key] = value;
        public double GetDouble(string key) => GetDouble(key, 0);
        public double GetDouble(string key, double defaultValue) => map.TryGetValue(key, out var v) && v is double d ? d : defaultValue;
        public void PutFloat(string key, float value) => map[key] = value;
        public float GetFloat(string key) => GetFloat(key, 0);
        public float GetFloat(string key, float defaultValue) => map.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public void PutIntArray(string key, int[] value) => map[key] = value;
        public int[] GetIntArray(string key) => Get<int[]>(key);
        public void PutStringArray(string key, string[] value) => map[key] = value;
        public string[] GetStringArray(string key) => Get<string[]>(key);
        public void PutStringArrayList(string key, IList<string> value) => map[key] = value;
        public IList<string> GetStringArrayList(string key) => Get<IList<string>>(key);
        public void PutBundle(string key, Bundle value) => map[key] = value;
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public Java.Lang.Object GetParcelable(string key) => Get<Java.Lang.Object>(key);

        public override string ToString() => "Bundle[{" + string.Join(", ", map.Select(kv => kv.Key + "=" + (kv.Value is System.Array a ? "[" + string.Join(",", a.Cast<object>()) + "]" : kv.Value))) + "}]";
    }
}
