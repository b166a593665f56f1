// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Binders.MvxFromTextBinder: makes the bindings of one target from
// descriptions, through the registered target-binding factory registry.
using System;
using System.Collections.Generic;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Bindings;
using Cirrious.MvvmCross.Binding.Bindings.Target;
using Cirrious.MvvmCross.Binding.Bindings.Target.Construction;

namespace Cirrious.MvvmCross.Binding.Binders
{
    public static class MvxBinder
    {
        public static IList<MvxFullBinding> Bind(object target, IEnumerable<MvxBindingDescription> descriptions)
        {
            var registry = Mvx.Resolve<IMvxTargetBindingFactoryRegistry>();
            var bindings = new List<MvxFullBinding>();
            foreach (var description in descriptions)
            {
                IMvxTargetBinding targetBinding;
                // An unknown target name throws here, while MvvmCross traces a warning and goes on
                // without that target binding.
                if (!registry.TryCreateBinding(target, description.TargetName, out targetBinding))
                    throw new InvalidOperationException("Cannot bind '" + description.TargetName + "' on " + target.GetType().FullName);
                bindings.Add(new MvxFullBinding(description, targetBinding));
            }
            return bindings;
        }
    }
}
