// Stand-in for android.util.LruCache: keeps at most MaxSize entries (by SizeOf), dropping the least recently used.
using System.Collections.Generic;

namespace Android.Util
{
    public class LruCache : Java.Lang.Object
    {
        readonly LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> order = new LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>();
        readonly Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>> map = new Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>>();
        int size;

        /// <summary>
        /// No check is made on maxSize here, while Android's LruCache throws
        /// IllegalArgumentException when it is zero or below.
        /// </summary>
        public LruCache(int maxSize) { maxSize_ = maxSize; }

        readonly int maxSize_;
        public int MaxSize() => maxSize_;
        public int Size() => size;

        protected virtual int SizeOf(Java.Lang.Object key, Java.Lang.Object value) => 1;

        public Java.Lang.Object Get(Java.Lang.Object key)
        {
            lock (map)
            {
                // A null key gives null in this stub, unlike Android, which throws
                // NullPointerException.
                if (key == null || !map.TryGetValue(key, out var node)) return null;
                order.Remove(node);
                order.AddFirst(node);
                return node.Value.Value;
            }
        }

        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value)
        {
            lock (map)
            {
                Java.Lang.Object previous = null;
                if (map.TryGetValue(key, out var old))
                {
                    previous = old.Value.Value;
                    size -= SizeOf(key, previous);
                    order.Remove(old);
                }
                var node = order.AddFirst(new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(key, value));
                map[key] = node;
                size += SizeOf(key, value);
                // The entry just put is never evicted here, even if it alone exceeds the limit;
                // Android's trimToSize can evict it.
                while (size > maxSize_ && order.Last != null && order.Last != node)
                {
                    var last = order.Last;
                    order.RemoveLast();
                    map.Remove(last.Value.Key);
                    size -= SizeOf(last.Value.Key, last.Value.Value);
                }
                return previous;
            }
        }

        public Java.Lang.Object Remove(Java.Lang.Object key)
        {
            lock (map)
            {
                if (!map.TryGetValue(key, out var node)) return null;
                order.Remove(node);
                map.Remove(key);
                size -= SizeOf(key, node.Value.Value);
                return node.Value.Value;
            }
        }

        public void TrimToSize(int maxSize)
        {
            lock (map)
                while (size > maxSize && order.Last != null)
                {
                    var last = order.Last;
                    order.RemoveLast();
                    map.Remove(last.Value.Key);
                    size -= SizeOf(last.Value.Key, last.Value.Value);
                }
        }
    }
}
