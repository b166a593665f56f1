// Stand-in for MvvmCross.Binding.BindingContext.IMvxBindingContext (MvvmCross 6.x): the data context of a view and the
// bindings that follow it.
using System;
using MvvmCross.Base;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext : IMvxDataConsumer, IDisposable
    {
        event EventHandler DataContextChanged;

        void RegisterBinding(object target, IMvxUpdateableBinding binding);

        void DelayBind(Action action);

        void ClearAllBindings();
    }
}
