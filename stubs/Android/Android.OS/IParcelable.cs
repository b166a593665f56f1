// Stand-in for android.os.Parcelable (objects pass by reference here; nothing is flattened).
namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject { }
}
