// Stand-in for android.content.res.Resources: values read from the app's Resources/values*/*.xml by the Resource.* name.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        readonly Assembly assembly;
        Resources(Assembly assembly) { this.assembly = assembly; }
        public static Resources For(Assembly assembly) => new Resources(assembly);
        public static Resources System => new Resources(typeof(Resources).Assembly);

        public DisplayMetricsHolder DisplayMetrics => new DisplayMetricsHolder();
        public Configuration Configuration { get; } = new Configuration();

        string Name(string kind, int id)
        {
            var n = ResourceTable.GetName(kind, id, assembly);
            if (n == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x") + " (" + kind + ") not found");
            return n;
        }

        System.Xml.Linq.XElement Value(string[] tags, string kind, int id)
        {
            var name = Name(kind, id);
            var el = ResourceTable.FindValue(tags, name, assembly);
            if (el == null) throw new NotFoundException(kind + " resource '" + name + "' not found in Resources/values");
            return el;
        }

        public string GetString(int id) => ResourceTable.Resolve(ResourceTable.Unescape(Value(new[] { "string" }, "String", id).Value), assembly);
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => Java.Lang.JavaFormat.Format(GetString(id), formatArgs);
        public Java.Lang.ICharSequence GetText(int id) => new Java.Lang.String(GetString(id));

        public string[] GetStringArray(int id) =>
            Value(new[] { "string-array", "array" }, "Array", id).Elements("item").Select(e => ResourceTable.Resolve(ResourceTable.Unescape(e.Value), assembly)).ToArray();

        public int GetInteger(int id) => int.Parse(ResourceTable.Resolve(Value(new[] { "integer" }, "Integer", id).Value.Trim(), assembly), CultureInfo.InvariantCulture);
        public bool GetBoolean(int id) => bool.Parse(ResourceTable.Resolve(Value(new[] { "bool" }, "Boolean", id).Value.Trim(), assembly));

        public Android.Graphics.Color GetColor(int id) => Android.Graphics.Color.ParseColor(ResourceTable.Resolve(Value(new[] { "color" }, "Color", id).Value.Trim(), assembly));
        public Android.Graphics.Color GetColor(int id, Theme theme) => GetColor(id);

        /// <summary>
        /// The unit is dropped, so "16dp" gives 16 pixels; Android scales dp and sp by the display
        /// density.
        /// </summary>
        public float GetDimension(int id) => ParseDimension(ResourceTable.Resolve(Value(new[] { "dimen" }, "Dimension", id).Value.Trim(), assembly));
        /// <summary>
        /// Math.Round sends halves to even, so 2.5 gives 2 and 0.3 gives 0; Android rounds halves
        /// away from zero and gives at least one pixel for any nonzero size.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

        static float ParseDimension(string s)
        {
            var num = new string(s.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            return float.Parse(num, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An unknown id yields a drawable with a null ResourceName; Android throws
        /// NotFoundException.
        /// </summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => new Android.Graphics.Drawables.Drawable { ResourceName = ResourceTable.GetName("Drawable", id, assembly) };
        public Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);

        public Stream OpenRawResource(int id)
        {
            // as on Android, a drawable's id opens its image file too
            var drawable = ResourceTable.GetName("Drawable", id, assembly);
            var name = drawable ?? Name("Raw", id);
            var f = ResourceTable.FindFile(drawable != null ? "drawable" : "raw", name, assembly) ?? throw new NotFoundException("raw resource '" + name + "' not found");
            return File.OpenRead(f);
        }

        public int GetIdentifier(string name, string defType, string defPackage) =>
            ResourceTable.GetId(char.ToUpperInvariant(defType[0]) + defType.Substring(1), name, assembly, false);

        public class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        public class Theme : Java.Lang.Object
        {
            /// <summary>
            /// Ignores defStyleAttr and defStyleRes, which Android falls back on.
            /// </summary>
            public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);
        }

        public class DisplayMetricsHolder : Android.Util.DisplayMetrics { }
    }
}
