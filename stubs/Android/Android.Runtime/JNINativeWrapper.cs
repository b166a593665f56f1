// Stand-in for Xamarin's Android.Runtime.JNINativeWrapper: no Java VM calls back, the delegate is returned as is.
using System;

namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }
}
