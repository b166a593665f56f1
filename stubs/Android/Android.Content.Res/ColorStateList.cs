// Stand-in for android.content.res.ColorStateList: one colour for every state.
namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(Android.Graphics.Color color) { DefaultColor = color.ToArgb(); }
        public int DefaultColor { get; }
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color);
    }
}
