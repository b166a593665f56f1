// Stand-in for MvvmCross.Binding.Bindings.Target.Construction.MvxTargetBindingFactoryRegistry (MvvmCross 6.x): a custom
// factory for the view's type (or its nearest base type) wins; otherwise the platform's default bindings, then a
// property of that name (reflection), then an event of that name (bound to a command).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly Dictionary<(Type, string), Func<object, IMvxTargetBinding>> _factories = new Dictionary<(Type, string), Func<object, IMvxTargetBinding>>();

        /// <summary>The platform's built-in bindings (set by the Android binding builder).</summary>
        public Func<object, string, IMvxTargetBinding> DefaultBindings { get; set; }

        public void RegisterCustomBindingFactory(Type targetType, string targetName, Func<object, IMvxTargetBinding> factory)
        {
            _factories[(targetType, targetName)] = factory;
        }

        public bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            binding = null;
            if (target == null || string.IsNullOrEmpty(targetName))
                return false;
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                if (_factories.TryGetValue((type, targetName), out var factory))
                {
                    binding = factory(target);
                    return binding != null;
                }
            }
            binding = DefaultBindings?.Invoke(target, targetName);
            if (binding != null)
                return true;
            PropertyInfo property = null;
            for (var type = target.GetType(); type != null && property == null; type = type.BaseType)
                property = type.GetProperty(targetName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (property != null)
            {
                binding = new MvxPropertyInfoTargetBinding(target, property);
                return true;
            }
            var targetEvent = target.GetType().GetEvent(targetName, BindingFlags.Public | BindingFlags.Instance);
            if (targetEvent != null)
            {
                binding = new MvxEventHandlerTargetBinding(target, targetEvent);
                return true;
            }
            return false;
        }
    }
}
