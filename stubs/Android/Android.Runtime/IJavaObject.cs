// Stand-in for Xamarin's Android.Runtime.IJavaObject (an object with a Java peer handle).
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}
