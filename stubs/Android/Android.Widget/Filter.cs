// Stand-in for android.widget.Filter (no filtering here).
namespace Android.Widget
{
    public class Filter : Java.Lang.Object
    {
        public void InvokeFilter(string constraint) { }
    }
}
