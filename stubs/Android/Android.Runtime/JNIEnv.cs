// Stand-in for Xamarin's Android.Runtime.JNIEnv: there is no Java VM here, handles are plain numbers.
using System;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        public static IntPtr Handle => IntPtr.Zero;

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return Java.Lang.Object.GetObject<T>(handle, transfer);
        }

        public static void DeleteLocalRef(IntPtr handle) { }
        public static void DeleteGlobalRef(IntPtr handle) { }
    }
}
