// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Bindings.Target.Construction.MvxTargetBindingFactoryRegistry:
// custom factories by view type (and its base types) and name, else the target's property or event of that name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Cirrious.MvvmCross.Binding.Bindings.Target.Construction
{
    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly Dictionary<string, Func<object, IMvxTargetBinding>> _customFactories = new Dictionary<string, Func<object, IMvxTargetBinding>>();

        private static string Key(Type type, string name)
        {
            return type.FullName + ":" + name;
        }

        public void RegisterCustomBindingFactory<TView>(string customName, Func<TView, IMvxTargetBinding> creator) where TView : class
        {
            _customFactories[Key(typeof(TView), customName)] = target => creator((TView)target);
        }

        public bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            binding = null;
            if (target == null)
                return false;
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                Func<object, IMvxTargetBinding> factory;
                if (_customFactories.TryGetValue(Key(type, targetName), out factory))
                {
                    binding = factory(target);
                    return binding != null;
                }
            }
            var property = target.GetType().GetProperty(targetName, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.CanWrite)
            {
                binding = new MvxPropertyInfoTargetBinding(target, property);
                return true;
            }
            var eventInfo = target.GetType().GetEvent(targetName, BindingFlags.Public | BindingFlags.Instance);
            if (eventInfo != null)
            {
                binding = new MvxEventInfoTargetBinding(target, eventInfo);
                return true;
            }
            return false;
        }
    }
}
