// Stand-in for the page orientation the print code names (Android.Print.Orientation).
namespace Android.Print
{
    public enum Orientation { Portrait = 0, Landscape = 1 }
}
