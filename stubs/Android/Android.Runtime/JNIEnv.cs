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

        /// <summary>
        /// Both calls do nothing here, while JNI frees the local or global reference.
        /// </summary>
        public static void DeleteLocalRef(IntPtr handle) { }
        public static void DeleteGlobalRef(IntPtr handle) { }

        // Handles of values handed across the (absent) JNI boundary: strings, classes, property bags of Java peers.
        static readonly System.Collections.Concurrent.ConcurrentDictionary<IntPtr, object> refs = new System.Collections.Concurrent.ConcurrentDictionary<IntPtr, object>();
        static long nextRef = 1L << 40;
        public static IntPtr Register(object value)
        {
            var h = new IntPtr(System.Threading.Interlocked.Increment(ref nextRef));
            refs[h] = value;
            return h;
        }
        public static object Resolve(IntPtr handle) => handle != IntPtr.Zero && refs.TryGetValue(handle, out var v) ? v : null;
        public static IntPtr NewString(string value) => value == null ? IntPtr.Zero : Register(value);
        public static string GetString(IntPtr handle, JniHandleOwnership transfer) => Resolve(handle)?.ToString();
        public static IntPtr NewGlobalRef(IntPtr handle) => handle;
        public static IntPtr GetObjectClass(IntPtr handle) => handle;
        /// <summary>
        /// The class is ignored here, so any non-zero handle counts as an instance, while JNI
        /// checks the object's class.
        /// </summary>
        public static bool IsInstanceOf(IntPtr handle, IntPtr classRef) => handle != IntPtr.Zero;
        public static string GetClassNameFromInstance(IntPtr handle) => Resolve(handle)?.GetType().FullName ?? "java.lang.Object";
        public static IntPtr GetMethodID(IntPtr classRef, string name, string signature) => Register(name + "." + signature);
        public static void CallVoidMethod(IntPtr handle, IntPtr methodId) { }
    }
}
