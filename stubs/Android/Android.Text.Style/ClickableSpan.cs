// Stand-in for android.text.style.ClickableSpan (a tap on its text range calls OnClick).
namespace Android.Text.Style
{
    public abstract class ClickableSpan : Java.Lang.Object
    {
        public abstract void OnClick(Android.Views.View widget);
    }
}
