// Stand-in for Xamarin's Android.Runtime.JniHandleOwnership (the second argument of the IntPtr constructors).
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
        DoNotRegister = 16
    }
}
