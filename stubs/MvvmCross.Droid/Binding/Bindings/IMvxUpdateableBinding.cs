// Stand-in for MvvmCross.Binding.Bindings.IMvxUpdateableBinding (MvvmCross 6.x): a binding that follows its data context.
using System;

namespace MvvmCross.Binding.Bindings
{
    public interface IMvxUpdateableBinding : IDisposable
    {
        object DataContext { get; set; }
    }
}
