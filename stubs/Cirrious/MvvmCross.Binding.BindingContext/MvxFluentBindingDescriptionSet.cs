// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<TOwningTarget,TSource>:
// collects code bindings and applies them to the owner's binding context.
using System.Collections.Generic;
using Cirrious.MvvmCross.Binding.Binders;

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// MvvmCross also has a parameterless Bind that binds the owner itself, which this stub lacks.
    /// </summary>
    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget _bindingContextOwner;
        private readonly List<KeyValuePair<object, Bindings.MvxBindingDescription>> _descriptions = new List<KeyValuePair<object, Bindings.MvxBindingDescription>>();

        public MvxFluentBindingDescriptionSet(TOwningTarget bindingContextOwner)
        {
            _bindingContextOwner = bindingContextOwner;
        }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget) where TChildTarget : class
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(childTarget);
            _descriptions.Add(new KeyValuePair<object, Bindings.MvxBindingDescription>(childTarget, description.Description));
            return description;
        }

        /// <summary>A description without a target name binds nothing (the owner has no default binding property).</summary>
        public void Apply()
        {
            foreach (var pair in _descriptions)
            {
                if (string.IsNullOrEmpty(pair.Value.TargetName) || pair.Key == null)
                    continue;
                foreach (var binding in MvxBinder.Bind(pair.Key, new[] { pair.Value }))
                    _bindingContextOwner.BindingContext.RegisterBinding(binding);
            }
        }
    }
}
