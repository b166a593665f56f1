// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Binders.MvxValueConverterRegistry: converters by name; Setup adds every
// "<Name>ValueConverter" class of the app's assemblies under "<Name>".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore.Converters;

namespace Cirrious.MvvmCross.Binding.Binders
{
    public class MvxValueConverterRegistry
    {
        private readonly Dictionary<string, IMvxValueConverter> _converters = new Dictionary<string, IMvxValueConverter>();

        public void AddOrOverwriteFrom(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => !t.IsAbstract && typeof(IMvxValueConverter).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var name = type.Name;
                if (name.EndsWith("ValueConverter", StringComparison.Ordinal))
                    name = name.Substring(0, name.Length - "ValueConverter".Length);
                else if (name.EndsWith("Converter", StringComparison.Ordinal))
                    name = name.Substring(0, name.Length - "Converter".Length);
                _converters[name] = (IMvxValueConverter)Activator.CreateInstance(type);
            }
        }

        public IMvxValueConverter Find(string converterName)
        {
            IMvxValueConverter converter;
            if (string.IsNullOrEmpty(converterName))
                return null;
            // An unknown name throws here, while MvvmCross's registry traces a warning and returns
            // null.
            if (!_converters.TryGetValue(converterName, out converter))
                throw new InvalidOperationException("Value converter not found: " + converterName);
            return converter;
        }
    }
}
