// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.BindingContext.MvxBindingContext: a new data context reaches every binding.
using System.Collections.Generic;
using Cirrious.MvvmCross.Binding.Bindings;

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// MvvmCross's RegisterBinding also takes the target, and its context has DataContextChanged
    /// and DelayBind, which this stub lacks.
    /// </summary>
    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<MvxFullBinding> _bindings = new List<MvxFullBinding>();
        private object _dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            _dataContext = dataContext;
        }

        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                _dataContext = value;
                foreach (var binding in _bindings.ToArray())
                    binding.DataContext = value;
            }
        }

        public void RegisterBinding(MvxFullBinding binding)
        {
            _bindings.Add(binding);
            binding.DataContext = _dataContext;
        }

        public void ClearAllBindings()
        {
            foreach (var binding in _bindings)
                binding.Dispose();
            _bindings.Clear();
        }
    }
}
