// Stand-in for android.support.v4.view.ViewCompat (the code imports this namespace; no member is called).
namespace Android.Support.V4.View
{
    public class ViewCompat { }
}
