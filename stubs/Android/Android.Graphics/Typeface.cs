// Stand-in for android.graphics.Typeface (a font name and style; nothing is rendered).
namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
        public string Family { get; private set; }
        public TypefaceStyle Style { get; private set; }
        public static Typeface Default => new Typeface { Family = "sans-serif" };
        public static Typeface DefaultBold => new Typeface { Family = "sans-serif", Style = TypefaceStyle.Bold };
        public static Typeface Monospace => new Typeface { Family = "monospace" };
        public static Typeface SansSerif => new Typeface { Family = "sans-serif" };
        public static Typeface Serif => new Typeface { Family = "serif" };
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface { Family = family?.Family, Style = style };
        public static Typeface Create(string familyName, TypefaceStyle style) => new Typeface { Family = familyName, Style = style };
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path) => new Typeface { Family = path };
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }
}
