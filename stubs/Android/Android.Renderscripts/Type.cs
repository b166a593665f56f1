// Stand-in for android.renderscript.Type: the size of an allocation.
namespace Android.Renderscripts
{
    public class Type : Java.Lang.Object
    {
        public Type(int x, int y) { X = x; Y = y; }
        public int X { get; }
        public int Y { get; }
    }
}
