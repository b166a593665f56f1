// Stand-in for Xamarin's Android.Runtime.JavaArray<T> (a Java array as a Java object).
namespace Android.Runtime
{
    public sealed class JavaArray<T> : Java.Lang.Object, Java.Lang.IBoxed
    {
        public JavaArray(T[] items) { Items = items; }
        public T[] Items { get; }
        public object Value => Items;
    }
}
