// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Bindings.Target.IMvxTargetBinding: one bindable end on a view.
using System;

namespace Cirrious.MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        void SubscribeToEvents();
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }
}
