// Stand-in for Xamarin.Essentials.MainThread: the hosts here run UI-thread work inline.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action)
        {
            action();
        }
    }
}
