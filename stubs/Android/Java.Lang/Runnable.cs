// Stand-in for Xamarin's Java.Lang.Runnable (wraps an Action).
using System;

namespace Java.Lang
{
    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable() { }
        public Runnable(Action handler) { action = handler; }
        public virtual void Run() { action?.Invoke(); }
    }
}
