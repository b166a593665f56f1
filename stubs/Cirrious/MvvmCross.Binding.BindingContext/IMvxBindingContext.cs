// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.BindingContext.IMvxBindingContext: the data context and the bindings on it.
using System;
using Cirrious.MvvmCross.Binding.Bindings;

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        void RegisterBinding(MvxFullBinding binding);
        void ClearAllBindings();
    }
}
