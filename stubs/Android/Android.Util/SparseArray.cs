// Stand-in for android.util.SparseArray: int keys to objects.
using System.Collections.Generic;

namespace Android.Util
{
    public class SparseArray : Java.Lang.Object
    {
        readonly SortedDictionary<int, Java.Lang.Object> items = new SortedDictionary<int, Java.Lang.Object>();
        public int Size() => items.Count;
        public Java.Lang.Object Get(int key) => items.TryGetValue(key, out var v) ? v : null;
        public void Put(int key, Java.Lang.Object value) => items[key] = value;
        public void Remove(int key) => items.Remove(key);
    }
}
