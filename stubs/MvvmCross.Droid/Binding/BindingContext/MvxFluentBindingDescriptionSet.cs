// Stand-in for MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<TOwningTarget, TSource> (MvvmCross 6.x):
// collects Bind(...).For(...).To(...) descriptions and, on Apply, registers them in the owner's binding context.
using System.Collections.Generic;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Binding.BindingContext
{
    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> : IMvxFluentSet<TSource>
        where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget _owner;
        private readonly List<IMvxFluentBindingDescription> _descriptions = new List<IMvxFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner)
        {
            _owner = owner;
        }

        public MvxFluentBindingDescription<TOwningTarget, TSource> Bind()
        {
            return Bind(_owner);
        }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget)
            where TChildTarget : class
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(childTarget, this);
            _descriptions.Add(description);
            return description;
        }

        MvxFluentBindingDescription<TChildTarget, TSource> IMvxFluentSet<TSource>.BindFrom<TChildTarget>(TChildTarget childTarget) => Bind(childTarget);

        public void Apply()
        {
            var context = _owner.BindingContext;
            foreach (var description in _descriptions)
            {
                var binding = new MvxFullBinding(description.TargetObject, description.Build(), MvxBindingServices.TargetRegistry);
                context.RegisterBinding(description.TargetObject, binding);
            }
            _descriptions.Clear();
        }

        void IMvxFluentSet<TSource>.ApplyFrom() => Apply();
    }

    internal interface IMvxFluentSet<TSource>
    {
        MvxFluentBindingDescription<TChildTarget, TSource> BindFrom<TChildTarget>(TChildTarget childTarget) where TChildTarget : class;

        void ApplyFrom();
    }

    internal interface IMvxFluentBindingDescription
    {
        object TargetObject { get; }

        MvxBindingDescription Build();
    }
}
