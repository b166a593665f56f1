// Stand-in for android.content.res.TypedArray: the values of a styleable's attributes read from a layout element
// (attribute names from the app's Resource.Attribute ids).
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class TypedArray : Java.Lang.Object
    {
        public int GetInteger(int index, int defValue) => GetInt(index, defValue);
        public Android.Graphics.Color GetColor(int index, int defValue) => Value(index) == null ? new Android.Graphics.Color(defValue) : Android.Graphics.Color.ParseColor(ResourceTable.Resolve(Value(index)));

        private readonly IAttributeSet attrs;
        private readonly int[] ids;

        public TypedArray(IAttributeSet attrs, int[] ids)
        {
            this.attrs = attrs;
            this.ids = ids ?? new int[0];
        }

        private string Value(int index)
        {
            if (attrs == null || index < 0 || index >= ids.Length)
                return null;
            var name = ResourceTable.GetName("Attribute", ids[index]);
            return name == null ? null : attrs.GetAttributeValue(null, name);
        }

        public bool GetBoolean(int index, bool defValue) => bool.TryParse(Value(index), out var b) ? b : defValue;
        public bool HasValue(int index) => Value(index) != null;
        public int GetInt(int index, int defValue) => int.TryParse(Value(index), out var i) ? i : defValue;
        public string GetString(int index) => Value(index) == null ? null : ResourceTable.Resolve(Value(index));
        /// <summary>The id of a "@kind/name" reference, else defValue.</summary>
        public int GetResourceId(int index, int defValue)
        {
            var v = Value(index);
            if (v == null || !v.StartsWith("@") || !v.Contains("/")) return defValue;
            var kind = v.Substring(1, v.IndexOf('/') - 1).TrimStart('+');
            kind = char.ToUpperInvariant(kind[0]) + kind.Substring(1);
            var id = ResourceTable.GetId(kind == "Dimen" ? "Dimension" : kind, v.Substring(v.IndexOf('/') + 1), null, false);
            return id == 0 || id == -1 ? defValue : id;
        }

        /// <summary>
        /// Does nothing; Android forbids reading an array after Recycle.
        /// </summary>
        public void Recycle() { }
    }
}
