// Stand-in for android.os.Parcel: values written and read back in order.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Parcel : Java.Lang.Object
    {
        readonly List<object> values = new List<object>();
        /// <summary>
        /// Reads start at the first value written, where Android needs SetDataPosition(0) first.
        /// </summary>
        int read;
        public void WriteSparseArray(Android.Util.SparseArray value) => values.Add(value);
        public Android.Util.SparseArray ReadSparseArray(Java.Lang.ClassLoader loader) => read < values.Count ? values[read++] as Android.Util.SparseArray : null;
        public void WriteParcelable(IParcelable value, ParcelableWriteFlags flags) => values.Add(value);
        public Java.Lang.Object ReadParcelable(Java.Lang.ClassLoader loader) => read < values.Count ? values[read++] as Java.Lang.Object : null;
        public void Recycle() { values.Clear(); read = 0; }
    }
}
