// Stand-in for android.widget.Toolbar (the framework toolbar): a bar holding its title.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Title { get; set; }
    }
}
