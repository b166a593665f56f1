// Stand-in for android.content.res.TypedArray: the values of a styleable's attributes read from a layout element
// (attribute names from the app's Resource.Attribute ids).
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class TypedArray : Java.Lang.Object
    {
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

        public void Recycle() { }
    }
}
