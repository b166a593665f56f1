// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Bindings.Target.MvxTargetChangedEventArgs.
using System;

namespace Cirrious.MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
