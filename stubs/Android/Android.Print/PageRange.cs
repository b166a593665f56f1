// Stand-in for android.print.PageRange (inclusive first/last page).
namespace Android.Print
{
    public sealed class PageRange : Java.Lang.Object
    {
        public PageRange(int start, int end) { Start = start; End = end; }
        public int Start { get; }
        public int End { get; }
    }
}
