// Stand-in for android.text.NoCopySpan (a marker interface).
namespace Android.Text
{
    public interface INoCopySpan : Android.Runtime.IJavaObject { }
}
