// Stand-in for MvvmCross.Binding.Bindings.Target.MvxTargetChangedEventArgs (MvvmCross 6.x).
using System;

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
